/*
 * Opens and closes a controls panel by toggling its canvas GameObject, canvas group and input
 * selection, then raising onOpenPanel or onClosePanel. The panel starts closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ControlMapperUI : MonoBehaviour
{
    public Button done;

    public CanvasGroup group;
    public EventSystem eventSystem;

    public GameObject goToSelectWhenClose;

    public GameObject canvasGo;

    void Start()
    {
        turnOff();
    }
    public bool isOpen
    {
        get
        {
            // The panel counts as open only while the group's alpha is exactly 1.
            return group.alpha == 1 ? true : false;
        }
        private set { isOpen = value; }
    }

    public void turnOn()
    {
        canvasGo.SetActive(true);
        // Selecting the done button gives controller or keyboard navigation a starting point
        // inside the panel.
        eventSystem.SetSelectedGameObject(done.gameObject);
        done.Select();
        Helpers.CanvasGroupHelper.turnOn(group);
        onOpenPanel();
    }


    public void turnOff()
    {
        canvasGo.SetActive(false);
        eventSystem.SetSelectedGameObject(goToSelectWhenClose);
        Helpers.CanvasGroupHelper.turnOff(group);
        onClosePanel();
    }

    /// <summary>
    /// Starting with empty delegates lets these fire with no subscribers and no null check.
    /// </summary>
    public Action onOpenPanel = delegate { };
    public Action onClosePanel = delegate { };
}
