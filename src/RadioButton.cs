/*
 * Switches a button's text and background between serialized on and off colors.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RadioButton : MonoBehaviour {
    public Button button;

    [SerializeField] private Color fontColorOn;
    [SerializeField] private Color bgColorOn;
    [SerializeField] private Color fontColorOff;
    [SerializeField] private Color bgColorOff;
    [SerializeField] private Image background;
    [SerializeField] private TextMeshProUGUI textMeshPro;

    public void SetActive(bool isActive) {
        // Unity's implicit bool is false for unassigned references, so a button may have only text
        // or only a background.
        if (textMeshPro) {
            textMeshPro.color = isActive ? fontColorOn : fontColorOff;
        }
        if (background) {
            background.color = isActive ? bgColorOn : bgColorOff;
        }
    }
}
