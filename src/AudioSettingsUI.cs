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
        var p = (int) val;
        bgmValue.text = $"{p}";
        AudioMixers.script.setBgmVolume(p);
        ConfigHandler.Config.bgmLevel = p;
        ConfigHandler.saveConfig();
    }

    void sfxOnSlide(float val)
    {
        Debug.Log($"sfxOnSlide: {val}");
        var p = (int) val;
        sfxValue.text =$"{p}";
        AudioMixers.script.setEffectsVolume(p);
        ConfigHandler.Config.sfxLevel = p;
        ConfigHandler.saveConfig();
    }
    
    void uiOnSlide(float val)
    {
        Debug.Log($"uiOnSlide: {val}");
        var p = (int) val;
        uiValue.text = $"{p}";
        AudioMixers.script.setUiVolume(p);
        ConfigHandler.Config.uiLevel = p;
        ConfigHandler.saveConfig();
    }
}
