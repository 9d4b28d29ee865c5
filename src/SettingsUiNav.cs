/*
 * Tab navigation for the settings menu: navOnClick(i) hides every panel through SettingsUI.hideAll
 * and then activates group i, where 0 is audio, 1 is graphics and 2 is empty.
 */
using UnityEngine;
public class SettingsUiNav : MonoBehaviour {
    [Header("AUDIO")]
    public GameObject[] audioOn;
    [Header("GRAPHICS")]
    public GameObject[] graphicsOn;
    [Header("MISC")]
    public GameObject[] empty;
    public SettingsUI settingsUI;
    private GameObject[][] thingsToTurnOn;

    void Start()
    {
        // The array order defines the tab indices that buttons pass to navOnClick.
        thingsToTurnOn = new [] { audioOn, graphicsOn, empty };
    }

    public void navOnClick(int i)
    {
        settingsUI.hideAll();
        foreach (var go in thingsToTurnOn[i])
        {
            go.SetActive(true);
        }
    }
}
