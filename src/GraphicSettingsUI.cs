/*
 * Fills four dropdowns (quality levels, resolutions, FPS caps and full-screen modes), selects the
 * saved values and then attaches handlers. Resolution and FPS choices are written to
 * ConfigHandler.Config and saved. Quality and full-screen choices are passed to Settings.script
 * without touching the config here. Start looks up its helpers, then fills options, then sets
 * values, then binds listeners, so presetting the values does not trigger the handlers.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GraphicSettingsUI : MonoBehaviour
{
    [SerializeField] private Dropdown graphics;
    [SerializeField] private Dropdown resolutions;
    [SerializeField] private Dropdown fps;
    [SerializeField] private Dropdown fullScreenModes;
    /// <summary>
    /// A dropdown index maps directly into this array. PopulateFullScreenModes builds its labels
    /// from the same array, so index 0 is Windowed and index 1 is ExclusiveFullScreen in both
    /// places.
    /// </summary>
    private readonly FullScreenMode[] _fullScreen = {
        FullScreenMode.Windowed, 
        FullScreenMode.ExclusiveFullScreen
    };
    private Settings _settings;
    private UISounds _uiSounds;

    void Start()
    {
        Debug.Log("GraphicSettingsUI");
        _settings = Settings.script;
        _uiSounds = FindObjectOfType<UISounds>();
        HydrateOptions();
        // Options are added before the saved values are applied, so the stored indices point at
        // real entries.
        ApplyPreferredSettings();
        BindEventHandlers();
    }

    void ApplyPreferredSettings()
    {
        graphics.value = ConfigHandler.Config.graphicsLevel;
        // AddResolutionOptions already sets this value; assigning the same index again leaves the
        // selection unchanged.
        resolutions.value = ConfigHandler.Config.resolutionLevel;
        fps.value = ConfigHandler.Config.fpsCap;
    }

    void BindEventHandlers()
    {
        graphics.onValueChanged.AddListener(GraphicsOnChange);
        resolutions.onValueChanged.AddListener(ResolutionOnChange);
        fps.onValueChanged.AddListener(FpsOnChange);
        fullScreenModes.onValueChanged.AddListener(FullScreenModeOnChange);
    }
    
    void ResolutionOnChange(int level)
    {
        Debug.Log($"ResolutionOnChange: {level}");
        // level is an index into GraphicsSettings.resolutions, whose order matches the option list
        // built in AddResolutionOptions.
        GraphicsSettings.setResolution(level);
        ConfigHandler.Config.resolutionLevel = level;
        ConfigHandler.saveConfig();
        _uiSounds.playDropdown();
    }

    void GraphicsOnChange(int level)
    {
        Debug.Log($"ResolutionOnChange: {level}");
        // graphics.value already equals level inside this handler; the index matches
        // QualitySettings.names because of the way PopulateGraphicOptions builds the list.
        _settings.ApplyGraphicsSettingForScene(graphics.value);
        _uiSounds.playDropdown();
    }
    
    void HydrateOptions()
    {
        AddResolutionOptions();
        PopulateGraphicOptions();
        PopulateFullScreenModes();
        PopulateFpsCapOptions();
    }

    void FullScreenModeOnChange(int option)
    {
        Debug.Log($"ResolutionOnChange: {option}");
        var mode = _fullScreen[option];
        Debug.Log($"FPS Option [{option}]: {mode.ToString()}");
        _settings.setFullScreenMode(mode);
    }
    
    void FpsOnChange(int option)
    {
        Debug.Log($"ResolutionOnChange: {option}");
        ConfigHandler.Config.fpsCap = option;
        ConfigHandler.saveConfig();
        // The index into Settings.fpsCaps is what gets stored, not the frame rate itself.
        Settings.SetFPSLimit(option);
    }

    void AddResolutionOptions()
    {
        var options = new List<Dropdown.OptionData>();
        for (var i = 0; i < GraphicsSettings.resolutions.Length; i++)
        {
            options.Add(new Dropdown.OptionData(GraphicsSettings.resolutions[i].label));
        }
        resolutions.AddOptions(options);
        resolutions.value = ConfigHandler.Config.resolutionLevel;
    }

    void PopulateFullScreenModes()
    {
        var options = new List<Dropdown.OptionData>();
        for (var i = 0; i < this._fullScreen.Length; i++)
        {
            options.Add(new Dropdown.OptionData(this._fullScreen[i].ToString()));
        }
        fullScreenModes.AddOptions(options);
    }
    
    void PopulateGraphicOptions()
    {
        var options = new List<Dropdown.OptionData>();
        
        // One option per quality level, in the same order, so each dropdown index equals a quality
        // level index.
        foreach (var q in QualitySettings.names)
        {
            options.Add(new Dropdown.OptionData(q));
        }
        
        graphics.AddOptions(options);
    }

    void PopulateFpsCapOptions()
    {
        var options = new List<Dropdown.OptionData>();
        
        for(var i = 0; i < Settings.fpsCaps.Length; i++)
        {
            // Positive caps are shown as numbers, and zero or negative caps as "Unlimited"; for
            // example, caps {30, 60, 0} give the options "30", "60" and "Unlimited".
            var o = new Dropdown.OptionData((Settings.fpsCaps[i] > 0) ? Settings.fpsCaps[i].ToString() : "Unlimited");
            options.Add(o);
        }
        
        fps.AddOptions(options);
    }
}
