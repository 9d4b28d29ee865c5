/*
 * Tracks open menu panels as a stack of their close actions, so the newest panel closes first.
 * open pushes the options menu's close, and the tutorial, settings, rebind view and confirm-leave
 * dialog push theirs when they open. When one of those closes by itself, syncOpenPanels pops its
 * entry only if it is on top. closeActivePanel pops and runs the top entry and fires
 * onCloseAllPanels once the stack is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MultiplayerMenuUI: MonoBehaviour
{
    public MultiplayerMenuOptions options;
    public ConfirmLeave confirmLeave;
    public CanvasGroup tutorial;
    public Button tutorialFirstSelected;
    public I2.Loc.Localize menuTitle;
    /// <summary>
    /// Each entry is the action that closes one open panel; the top is the most recently opened
    /// one.
    /// </summary>
    private Stack<Action> openPanels = new Stack<Action>();
    public Action onCloseAllPanels = () => { };
    public Action OnOpenMenu = () => { };

    void Start()
    {
        AddSettingsUIEvents();
        
        RebindController.Instance.OnOpenView += PushKeyBinderOff;
        RebindController.Instance.OnCloseView += SyncKeyBinderOff;

        confirmLeave.onCloseCallback += () =>
        {
            syncOpenPanels(confirmLeave.close);
        };
        confirmLeave.onOpenCallback += () =>
        {
            openPanels.Push(confirmLeave.close);
        };
    }

    private void AddSettingsUIEvents()
    {
        SettingsUI.Script.onTurnOffMenu += CloseSettingsEvent;
        SettingsUI.Script.onTurnOnMenu += OpenSettingsEvent;
    }
    
    private void RemoveSettingsUIEvents()
    {
        SettingsUI.Script.onTurnOffMenu -= CloseSettingsEvent;
        SettingsUI.Script.onTurnOnMenu -= OpenSettingsEvent;
    }
    
    
    private void OpenSettingsEvent()
    {
     openPanels.Push(SettingsUI.Script.turnOffMenu);
    }
    
    private void CloseSettingsEvent()
    {
        syncOpenPanels(SettingsUI.Script.turnOffMenu);
    }


    void OnDestroy()
    {
        RebindController.Instance.OnOpenView -= PushKeyBinderOff;
        RebindController.Instance.OnCloseView -= SyncKeyBinderOff;
        RemoveSettingsUIEvents();
    }

    private void SyncKeyBinderOff()
    {
        this.syncOpenPanels(RebindController.Instance.Hide);
    }

    private void PushKeyBinderOff()
    {
        openPanels.Push(RebindController.Instance.Hide);
    }


    public void updatePlayerList(string[] playerNames)
    {
        options.displayPlayerNames(playerNames);
    }

    public void closeAll()
    {
        while (openPanels.Count > 0)
        {
            closeActivePanel();
        }
        onCloseAllPanels();
    }

    public bool closeActivePanel()
    {
        if (openPanels.Count > 0)
        {
            // The entry is popped before it runs, so when the close action raises its own close
            // callback, syncOpenPanels sees the next entry down. For example, confirmLeave.close
            // is compared with options.closeMenu, does not match, and nothing else is popped.
            openPanels.Pop()();
        } else
        {
            return false;
        }

        if (!isOpenPanels())
        {
            onCloseAllPanels();
        }
        // Returns true while panels remain open after this close.
        return isOpenPanels();
    }

    public bool open()
    {
        // Returns false without pushing anything when the menu is already open, so its close entry
        // is never stacked twice.
        if (options.isMenuOpened) return false;

        options.openMenu();
        openPanels.Push(options.closeMenu);

        Helpers.CursorHelper.showCursor(true);
        OnOpenMenu();
        return true;
    }

    public bool isOpenPanels()
    {
        return openPanels.Count > 0;
    }

    public void turnOnTutorial()
    {
        tutorialFirstSelected.Select();
        tutorialFirstSelected.OnSelect(null);
        // turnOffTutorial does not pop this entry, so the tutorial leaves the stack only through
        // closeActivePanel or closeAll.
        openPanels.Push(turnOffTutorial);
        Helpers.CanvasGroupHelper.turnOn(tutorial);
    }

    public void turnOffTutorial()
    {
        Helpers.CanvasGroupHelper.turnOff(tutorial);
    }

    public void setTitle(GameMode gameMode)
    {
        menuTitle.Term = GameModeHumanText.GameModeToTerm[gameMode];
    }

    /// <summary>
    /// Delegates compare equal when they wrap the same method on the same target, so a freshly made
    /// SettingsUI.Script.turnOffMenu matches the one pushed earlier.
    /// </summary>
    private void syncOpenPanels(Action closePanelMethod)
    {
        if (openPanels.Peek() == closePanelMethod)
        {
            openPanels.Pop();
        }
    }
}
