/*
 * Shows three volume sliders (sound effects, background music and UI) with numeric labels,
 * starting from the levels saved in ConfigHandler.Config. Each slide truncates the value to an
 * int, updates the label, sends it to AudioMixers.script, stores it in the config and saves the
 * config at once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AudioSettingsUI : MonoBehaviour
{
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private Slider bgmSlider;
    [SerializeField] private Slider uiSlider;
    [SerializeField] private TextMeshProUGUI sfxValue;
    [SerializeField] private TextMeshProUGUI bgmValue;
    [SerializeField] private TextMeshProUGUI uiValue;
    
    void Start()
    {
        // Order matters here: the sliders get their values before any listener is attached, so
        // loading the saved levels does not fire the handlers or save the config again.
        ApplyPreferredSettings();
        BindSlideEventHandlers();

    }

    void ApplyPreferredSettings()
    {
        sfxSlider.value = ConfigHandler.Config.sfxLevel;
        bgmSlider.value = ConfigHandler.Config.bgmLevel;
        uiSlider.value = ConfigHandler.Config.uiLevel;
        sfxValue.text = $"{ConfigHandler.Config.sfxLevel}";
        bgmValue.text = $"{ConfigHandler.Config.bgmLevel}";
        uiValue.text = $"{ConfigHandler.Config.uiLevel}";
    }

    void BindSlideEventHandlers()
    {
        bgmSlider.onValueChanged.AddListener(bgmOnSlide);
        sfxSlider.onValueChanged.AddListener(sfxOnSlide);
        uiSlider.onValueChanged.AddListener(uiOnSlide);
        
    }

    void bgmOnSlide(float val)
    {
        Debug.Log($"bgmOnSlide: {val}");
        // The cast truncates toward zero, so a value of 7.9 becomes level 7, and that integer is
        // used for the label, the mixer and the config alike.
        var level = (int) val;
        bgmValue.text = $"{level}";
        AudioMixers.script.setBgmVolume(level);
        ConfigHandler.Config.bgmLevel = level;
        // A save runs on every change event, so dragging a slider saves once for each distinct
        // value it passes through.
        ConfigHandler.saveConfig();
    }

    void sfxOnSlide(float val)
    {
        Debug.Log($"sfxOnSlide: {val}");
        var level = (int) val;
        sfxValue.text =$"{level}";
        AudioMixers.script.setEffectsVolume(level);
        ConfigHandler.Config.sfxLevel = level;
        ConfigHandler.saveConfig();
    }
    
    void uiOnSlide(float val)
    {
        Debug.Log($"uiOnSlide: {val}");
        var level = (int) val;
        uiValue.text = $"{level}";
        AudioMixers.script.setUiVolume(level);
        ConfigHandler.Config.uiLevel = level;
        ConfigHandler.saveConfig();
    }
}
