/*
 * Opens the color picker panel and its overlay when the fill button is clicked. It closes both
 * while the left mouse button is held outside the panel's rectangle.
 */
using Helpers;
using UnityEngine;
using UnityEngine.UI;

public class PlayerColorPickerUI : MonoBehaviour {
    public CanvasGroup colorPickerArea;
    public CanvasGroup colorPickerOverlay;
    public Button fillButton;
    public bool isMultiplayerLobby;

    void Start() {
        fillButton.onClick.AddListener(delegate {
            CanvasGroupHelper.turnOn(colorPickerArea);
            CanvasGroupHelper.turnOn(colorPickerOverlay);
        });
    }

    void Update() {
        if (isMultiplayerLobby) {
            // The lobby canvas is tested against the main camera, while a null camera treats
            // screen points as overlay-canvas coordinates.
            hideIfClickedOutside(colorPickerArea.gameObject, Camera.main);
        } else {
            hideIfClickedOutside(colorPickerArea.gameObject, null);
        }
    }

    private void hideIfClickedOutside(GameObject panel, Camera cam) {

        // Checking activeSelf skips the test while the panel object is inactive.
        if (Input.GetMouseButton(0) && panel.activeSelf &&
            !RectTransformUtility.RectangleContainsScreenPoint(
                panel.GetComponent<RectTransform>(),
                Input.mousePosition,
                cam)
            ) {
            CanvasGroupHelper.turnOff(colorPickerArea);
            CanvasGroupHelper.turnOff(colorPickerOverlay);
        }
    }
}
