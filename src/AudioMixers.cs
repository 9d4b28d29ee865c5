/*
 * Maps 0 to 100 volume values onto decibel levels of Unity AudioMixers and keeps one instance
 * reachable through the static script field. Each setter interpolates linearly between a minimum
 * and a maximum decibel level, treats 0 as -100 dB, and writes the result to the mixer parameter
 * exposed as MyExposedParam.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioMixers : MonoBehaviour
{
    public AudioMixer busSounds;
    public AudioMixer gameSounds;
    public AudioMixer bgm;
    public AudioMixer ui;
    float busMinDecibel = -15;
    float busMaxDecibel = 15;
    float gameMinDecibel = -15;
    float gameMaxDecibel = 15;
    float bgmMinDecibel = -15;
    float bgmMaxDecibel = 15;
    readonly float MAX_VALUE = 100;

	public static AudioMixers script;

    void Awake()
    {
        // The first instance becomes script; each later instance destroys its own GameObject.
        if (!script) {
            script = this;
            return;
        }
		Destroy(gameObject);
    }

    public void setUiVolume(int value) {
        // Uses the bgm range for the UI mixer. For example, 50 gives Lerp(-15, 15, 0.5) = 0 dB.
        // Mathf.Lerp clamps, so any value above 100 stays at 15 dB.
        float decibel = value == 0 ? -100 : Mathf.Lerp(bgmMinDecibel, bgmMaxDecibel, value/MAX_VALUE);
        ui.SetFloat("MyExposedParam", decibel);
    }

    public void setEffectsVolume(int value) {
        // One value drives both the bus and the game mixers, and each mixer uses its own range.
        float busDecibel = value == 0 ? -100 : Mathf.Lerp(busMinDecibel, busMaxDecibel, value/MAX_VALUE);
        busSounds.SetFloat("MyExposedParam", busDecibel);
        float gameDecibel = value == 0 ? -100 : Mathf.Lerp(gameMinDecibel, gameMaxDecibel, value/MAX_VALUE);
        gameSounds.SetFloat("MyExposedParam", gameDecibel);
    }

    public void setBgmVolume(int value) {
        float decibel = value == 0 ? -100 : Mathf.Lerp(bgmMinDecibel, bgmMaxDecibel, value/MAX_VALUE);
        bgm.SetFloat("MyExposedParam", decibel);
    }
}
