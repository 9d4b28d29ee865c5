/*
 * Keeps one button of a group highlighted: the default one at start, then whichever button is
 * clicked.
 */
using UnityEngine;

public class RadioButtonGroup : MonoBehaviour {
    public RadioButton defaultButton;
    public RadioButton[] buttons;

    private void Start() {
        // Set directly as well, so the default still lights up even if it is not in buttons.
        defaultButton.SetActive(true);
        OnActivateButton(defaultButton);

        foreach (RadioButton button in buttons) {
            button.button.onClick.AddListener(() => {
                OnActivateButton(button);
            });
        }
    }

    private void OnActivateButton(RadioButton radioButton) {
        foreach (RadioButton button in buttons) {
            button.SetActive(button == radioButton);
        }
    }
}
