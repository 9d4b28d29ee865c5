/*
 * Runs the in-game options menu: open and close, button wiring and restoring focus after sub-views
 * close. Every button click records itself in prevSelected. When confirm-leave or the rebind view
 * closes, focus returns to that recorded button. Start wires everything and ends by calling
 * closeMenu, so onCloseCallback already fires once at startup.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerMenuOptions: MonoBehaviour
{
    public CanvasGroup group;
    public ConfirmLeave confirmLeave;

    /// <summary>
    /// No-op defaults let the menu invoke these without null checks.
    /// </summary>
    public Action onCloseCallback = () => { };
    public Action onOpenCallback = () => { };
    public Button firstSelected;
    public Button prevSelected;
    public MultiplayerMenuPlayerNames playerNames;
    public Button resumeGame;
    public Button settings;
    public Button howToPlay;
    public Button controls;
    public Button leaveGame;
    public Button flyCam;
    public Button restart;
    public bool isMenuOpened { get; private set; }

    void Start()
    {
        prevSelected = firstSelected;
        // toggleConfirmLeave disables the group when opening the dialog, and this handler
        // re-enables it when the dialog closes.
        this.confirmLeave.onCloseCallback += setGroupInteractable;
        this.confirmLeave.onCloseCallback += () =>
        {
            prevSelected.Select();
            prevSelected.OnSelect(null);
        };
        this.resumeGame.onClick.AddListener(() =>
        {
            prevSelected = resumeGame;
            Helpers.CursorHelper.showCursor(false);
        });
        this.settings.onClick.AddListener(() =>
        {
            prevSelected = settings;
            SettingsUI.Script.turnOnMenu();
        });
        this.howToPlay.onClick.AddListener(() =>
        {
            prevSelected = howToPlay;
        });
        this.leaveGame.onClick.AddListener(() =>
        {
            prevSelected = leaveGame;
        });
        this.flyCam.onClick.AddListener(() =>
        {
            prevSelected = flyCam;
        });
        this.restart.onClick.AddListener(() =>
        {
            prevSelected = restart;
        });
        this.controls.onClick.AddListener(() =>
        {
            prevSelected = controls;
        });
        // Paired with the removal in OnDestroy so the singleton does not keep calling into a
        // destroyed menu.
        RebindController.Instance.OnCloseView += SelectControlButton;
        // Listeners run in the order they were added, so prevSelected is set to controls before
        // the rebind view is shown.
        controls.onClick.AddListener(RebindController.Instance.Show);
        customizeOptions(GameMaster.gameModeConfig.isMultiplayer());
        closeMenu();
    }

    void OnDestroy()
    {
        RebindController.Instance.OnCloseView -= SelectControlButton;
    }
    
    /// <summary>
    /// After a controls click prevSelected is normally controls, so the OnSelect call re-applies
    /// its selected look.
    /// </summary>
    private void SelectControlButton()
    {
        controls.Select();
        prevSelected.OnSelect(null);
    }


    public void openMenu()
    {
        this.isMenuOpened = true;
        Helpers.CanvasGroupHelper.turnOn(this.group);
        // OnSelect is called directly as well as Select so the button's selected state is applied
        // immediately.
        firstSelected.Select();
        firstSelected.OnSelect(null);
        onOpenCallback();
    }

    public void closeMenu()
    {
        this.isMenuOpened = false;

        Helpers.CanvasGroupHelper.turnOff(this.group);

        onCloseCallback();
    }

    public void toggleConfirmLeave()
    {
        if (!confirmLeave.isOpen)
        {
            // Only opening changes interactability here; closing relies on the confirm-leave close
            // callback wired in Start.
            group.interactable = false;
            confirmLeave.open();
        }
        else
        {
            confirmLeave.close();
        }
    }

    public void closeConfirmLeave()
    {
        confirmLeave.close();
    }


    private void setGroupInteractable()
    {
        group.interactable = true;
    }

    public void displayPlayerNames(string[] names)
    {
        playerNames.gameObject.SetActive(true);
        playerNames.createPlayerList(names);
    }

    /// <summary>
    /// Fly camera and restart are shown only when not in multiplayer.
    /// </summary>
    private void customizeOptions(bool isMultiplayer)
    {
        flyCam.gameObject.SetActive(!isMultiplayer);
        restart.gameObject.SetActive(!isMultiplayer);
    }
}
