/*
 * Serializable settings record for the player's screenshot folder, quality, resolution and
 * frame-cap indices, three volume levels, last selected bus and language. Both constructors go
 * through helper, which replaces an out-of-range bus value with TRANSIT.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerConfig {
    public string screenshotFolder;
    public int graphicsLevel;
    public int resolutionLevel;
    public int sfxLevel;
    public int bgmLevel;
    public int uiLevel;
    public int fpsCap;
    public BusNames.BusName lastSelectedBus;
    public string language;

    /// <summary>
    /// Defaults are graphics level 1, resolution index 0, all three volumes at 10, the TRANSIT bus,
    /// frame-cap index 0 and English.
    /// </summary>
    public PlayerConfig() {
        // set the player configs to defaults if all doesn't work
        helper("", 1, 0, 10, 10, 10, BusNames.BusName.TRANSIT, 0, "English");
    }

    public PlayerConfig(string folder, int graphics, int resolution, int sfx, int bgm, int ui, BusNames.BusName bus, int fpsCap, string language) {
        helper(folder, graphics, resolution, sfx, bgm, ui, bus, fpsCap, language);
    }
    private void helper(string folder, int graphics, int resolution, int sfx, int bgm, int ui, BusNames.BusName bus, int fpsCap, string language) {
        this.screenshotFolder = folder;
        this.graphicsLevel = graphics;
        this.resolutionLevel = resolution;
        this.sfxLevel = sfx;
        this.bgmLevel = bgm;
        this.uiLevel = ui;
        this.lastSelectedBus = validBus(bus);
        this.fpsCap = fpsCap;
        this.language = language;
    }

    private BusNames.BusName validBus(BusNames.BusName bus) {
        int val = (int)bus;
        // A negative enum value, or one not below the count of enum names, falls back to TRANSIT;
        // the others are kept as given.
        if (0 > val || val >= Enum.GetNames(typeof(BusNames.BusName)).Length) {
            return BusNames.BusName.TRANSIT;
        }
        return bus;
    }
}
