/*
 * Shows or hides the controls panel by switching its CanvasGroup's alpha, interactivity and
 * raycast blocking together; the return button hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlUI : MonoBehaviour
{
    private CanvasGroup canvasGroup;
    public Button returnButton;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        returnButton.onClick.AddListener(() =>
        {
            turnOnControlUI(false);
        });
    }

    public void turnOnControlUI(bool isOn)
    {
        canvasGroup.alpha = isOn ? 1 : 0;
        canvasGroup.interactable = isOn;
        canvasGroup.blocksRaycasts = isOn;
    }
}
