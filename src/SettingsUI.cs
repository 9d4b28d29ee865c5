/*
 * A single SettingsUI, reachable through Script, runs the settings menu. It fills the language
 * dropdown from the localization manager, selects the saved language and passes changes on to
 * Settings.script. turnOnMenu and turnOffMenu fade the CanvasGroup in or out through a coroutine
 * and then call the onTurnOnMenu or onTurnOffMenu hooks. hideAll deactivates every child of
 * container; SettingsUiNav calls it before showing a tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Button = UnityEngine.UI.Button;

public class SettingsUI : MonoBehaviour
{
    [SerializeField] private Dropdown languageDropdown;
    
    
    private IEnumerator currentAnim;
    [Header("UI")]
    public CanvasGroup canvasGroup;
    public GameObject firstSelected;
    public Transform container;
    private Settings _settings;
    public static SettingsUI Script;
    /// <summary>
    /// Both hooks start as empty delegates, so they can be called even when nothing has subscribed.
    /// </summary>
    public Action onTurnOffMenu = () => { };
    public Action onTurnOnMenu = () => { };
    
    void Awake()
    {
        // The first instance claims Script, and later ones destroy their own GameObject.
        if (!Script)
        {
            Script = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // The listener is attached before SetLanguage, so a selection there that changes the
        // dropdown value goes through HandleLanguageChange and applies the language.
        languageDropdown.onValueChanged.AddListener(HandleLanguageChange); 
        _settings = Settings.script;
        AddLanguageOptions();
        SetLanguage();
    }

    public void hideAll()
    {
        foreach (Transform child in container)
        {
            child.gameObject.SetActive(false);
        }
    }

    private void HandleLanguageChange(int optionIndex)
    {
        // The option text itself is passed on as the language name, so the dropdown labels must be
        // valid language names for Settings.
        _settings.SetLanguage(languageDropdown.options[optionIndex].text);
    }

    public void turnOnMenu()
    {
        // If firstSelected has a Button, the button is selected, shown as selected and clicked, so
        // whatever its click opens is shown when the menu appears.
        var btn = firstSelected.GetComponent<Button>();
        if (btn) // there is a button just fire it's on select action
        {
            btn.Select();
            btn.OnSelect(null);
            btn.onClick.Invoke();
        }
        animHelper(true);
        onTurnOnMenu();
    }

    public void turnOffMenu()
    {
        animHelper(false);
        onTurnOffMenu();
    }
    
    void AddLanguageOptions()
    {
        var options = new List<Dropdown.OptionData>();
        var supportedLanguages = LocalizationManager.GetAllLanguages(true);
        var uniqueLanguages = supportedLanguages.ToArray();
        var optionIndices = new Dictionary<string, int>();
        for (var i = 0; i < uniqueLanguages.Length; i++)
        {
            options.Add(new Dropdown.OptionData(uniqueLanguages[i]));
            optionIndices.Add(uniqueLanguages[i], i);
        }
        languageDropdown.AddOptions(options);
    }

    public void SetLanguage()
    {
        var targetLanguage = ConfigHandler.Config.language;
        // Falls back to the first option when the saved language is unsupported or matches no
        // label; the match ignores case because both sides are lowered.
        var targetIdx = 0;
        if (LocalizationManager.HasLanguage(targetLanguage, true, true, true))
        {
            for (var i = 0; i < languageDropdown.options.Count; i++)
            {
                if (languageDropdown.options[i].text.ToLower() == targetLanguage.ToLower())
                {
                    targetIdx = i;
                    Debug.Log($"Target Language Supported: {targetLanguage}");
                    break;
                }
            }
        }
        
        languageDropdown.value = targetIdx;
    }

    void animHelper(bool isOn)
    {
        // Any fade still running is stopped first, so a fade-in and a fade-out never fight over
        // alpha.
        if (currentAnim != null)
        {
            StopCoroutine(currentAnim);
        }

        currentAnim = toggleMenuAnim(isOn);
        StartCoroutine(currentAnim);
    }
    IEnumerator toggleMenuAnim(bool isOn)
    {
        var target = isOn ? 1 : 0;
        // Speeds are in alpha units per second: the fade-in takes about 1/3 s and the fade-out
        // about 0.2 s.
        var contentSpeed = isOn ? 3 : 5; // play out faster
        // Input is switched on or off at once, before the fade finishes.
        canvasGroup.blocksRaycasts = isOn;
        canvasGroup.interactable = isOn;
        // MoveTowards lands exactly on the target, so the exact comparison ends the loop.
        while (canvasGroup.alpha != target)
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, target, Time.deltaTime * contentSpeed);
            yield return new WaitForEndOfFrame();
        }
    }
}
