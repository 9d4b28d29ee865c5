/*
 * Caches the Button, the first child Text and the preset component on Awake; M_RoomOptionGroup
 * waits for button to be set before wiring clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class M_RoomOptionButton : MonoBehaviour
{
    public Button button;
    public Text text;
    public RoomOptionPresetButton presetButton;
    private void Awake()
    {
        button = GetComponent<Button>();
        text = GetComponentInChildren<Text>();
        presetButton = GetComponent<RoomOptionPresetButton>();
    }
}
