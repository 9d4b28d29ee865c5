/*
 * Plays short UI sounds through one AudioSource. Awake points the static script at the latest
 * instance and builds a static map from sound names to the assigned clips. Each play helper picks
 * a clip and a pitch, for example a 0.5 pitch for hover and 1 for the dropdown.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISounds : MonoBehaviour
{
    public AudioClip mapSelect;
    public AudioClip hover1;
    public AudioClip dropdown1;
    public AudioClip select2;
    public AudioSource source;
    public static UISounds script;
    private static Dictionary<UISoundNames.UiSound, AudioClip> clips;

    private void Awake()
    {
        // There is no duplicate check: whichever instance wakes last becomes script and replaces
        // the shared clip map.
        script = this;
        registerSounds();
    }

    public void playUpdateBus()
    {
        play(UISoundNames.UiSound.MAP_SELECT, 0.5f);
    }
    public void playDropdown()
    {
        play(UISoundNames.UiSound.DROPDOWN_1, 1);
    }
    
    public void playLeaderboardSelect()
    {
        play(UISoundNames.UiSound.HOVER_1, 0.2f);
    }

    public void playHover()
    {
        play(UISoundNames.UiSound.HOVER_1, 0.5f);
    }

    public void playNavSelect()
    {
        play(UISoundNames.UiSound.SELECT_2, 0.5f);
    }

    public void playMapSelect()
    {
        play(UISoundNames.UiSound.MAP_SELECT, 0.75f);
    }

    public void play(UISoundNames.UiSound sfx, float pitch = 1f)
    {
        // Returns silently if no source is assigned or the map has not been built yet.
        if (source == null || clips == null) return;
        // The pitch stays set on the shared source until the next play call changes it.
        source.pitch = pitch;
        // Only the four names registered in registerSounds can be played; any other name throws
        // KeyNotFoundException.
        source.PlayOneShot(clips[sfx]);
    }

    private void registerSounds()
    {
        // This local shadows the static field and is published only after all four entries are
        // added.
        Dictionary<UISoundNames.UiSound, AudioClip> clips =
            new Dictionary<UISoundNames.UiSound, AudioClip>();
        clips.Add(UISoundNames.UiSound.MAP_SELECT, mapSelect);
        clips.Add(UISoundNames.UiSound.HOVER_1, hover1);
        clips.Add(UISoundNames.UiSound.DROPDOWN_1, dropdown1);
        clips.Add(UISoundNames.UiSound.SELECT_2, select2);
        UISounds.clips = clips;
    }
}
