/*
 * A leave-confirmation panel that shows or hides its canvas group and tracks the open state in
 * isOpen. It focuses the first button when opening, and it fires the open or close callback after
 * the state changes.
 */
using Helpers;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ConfirmLeave : MonoBehaviour {
    public CanvasGroup group;
    public bool isOpen = false;
    public Button firstSelected;
    public Button returnToLobby;

    [SerializeField]
    private Text prompt;

    /// <summary>
    /// Empty default delegates let the callbacks be invoked without a null check.
    /// </summary>
    public Action onCloseCallback = delegate () { };
    public Action onOpenCallback = delegate () { };

    public void open() {
        isOpen = true;
        CanvasGroupHelper.turnOn(group);
        firstSelected.Select();
        // SendEvent triggers custom event - more import for multiplayer since we need EventSystem.currentSelectedGameObejct
        firstSelected.OnSelect(null);
        onOpenCallback();
    }

    public void SetPrompt(string text) {
        prompt.text = text;
    }

    public void close() {
        isOpen = false;
        CanvasGroupHelper.turnOff(group);
        onCloseCallback();
    }
}
