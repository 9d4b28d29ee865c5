/*
 * Runs the controls rebinding overlay as a singleton. Once Rewired is ready with player 0, it
 * draws keyboard and joystick bindings from saved prefs and tracks joystick connects. It also
 * switches between the PC and joystick tabs and wires the restore-defaults confirmation. Show and
 * Hide fade the canvas group and fire OnOpenView and OnCloseView, which other screens subscribe
 * to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Helpers;
using I2.Loc;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using _Scripts.UI.KeybindUI;

public class RebindController : MonoBehaviour
{
    [SerializeField] private ConfirmLeave confirmLeave;
    [SerializeField] private Button restoreDefault;
    [SerializeField] private Button done;
    [SerializeField] private KeyPollingUI keyPollingUI;
    [SerializeField] private CanvasGroup cGroup;
    [SerializeField] private KeyBindDisplay keyBindDisplay;
    [SerializeField] private KeyBindPlayerPrefs keyBindPlayerPrefs;
    [SerializeField] private Button pcBinds;
    [SerializeField] private Button joystickBinds;
    [SerializeField] private InputMapEventHandler _inputMapEventHandler;
    private JoystickConnectHandler _joystickConnectHandler;
    /// <summary>
    /// Tells RestoreDefault which device maps to reset; set by the tab buttons and by Show.
    /// </summary>
    private bool _isPCView = true;
    private const float Multiplier = 10.0f;
    /// <summary>
    /// False while the fade is still running, not only when fully hidden.
    /// </summary>
    public bool IsOpen => cGroup.alpha == 1;
    public static RebindController Instance;
    public Action OnCloseView = () => { };
    public Action OnOpenView = () => { };

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        // The handler is created only after Rewired is ready, so it may still be null here.
        _joystickConnectHandler?.Unregister();
    }

    private void Start()
    {
        StartCoroutine(DelayStartAfterInputInitialize());
    }

    private IEnumerator DelayStartAfterInputInitialize()
    {
        // Everything below needs Rewired and player 0, so setup waits a frame at a time until both
        // exist.
        while (!ReInput.isReady || ReInput.players.GetPlayer(0) == null)
        {
            yield return null;
        }

        DefaultView();

        _joystickConnectHandler =
            new JoystickConnectHandler(JoystickConnected, JoystickDisconnected);

        joystickBinds.onClick.AddListener(() =>
        {
            keyBindDisplay.pcView.Hide();
            keyBindDisplay.joystickView.Show();
            _isPCView = false;
        });

        pcBinds.onClick.AddListener(() =>
        {
            keyBindDisplay.joystickView.Hide();
            keyBindDisplay.pcView.Show();
            _isPCView = true;
        });


        // Rewired's input mapper stops listening for a new key after 5 seconds.
        InputMapper.Default.options.timeout = 5f;
        _inputMapEventHandler.BindEventHandlers(keyPollingUI, keyBindDisplay,
            keyBindPlayerPrefs);
        ConfigureConfirmMenu();
    }

    private void DefaultView()
    {
        if (ReInput.controllers.joystickCount > 0)
        {
            JoystickConnected();
        }
        else
        {
            JoystickDisconnected();
        }

        keyPollingUI.Close();
        keyBindDisplay.DrawPC(keyBindPlayerPrefs.Load(ReInput.players.GetPlayer(0)));
    }

    public void Show()
    {
        // Selecting done first gives controller navigation a starting point inside the overlay.
        done.Select();
        done.OnSelect(null);
        StartCoroutine(CanvasGroupHelper.AnimateOpacity(cGroup, true, Multiplier));
        keyBindDisplay.pcView.Show();
        _isPCView = true;
        OnOpenView();
    }

    public void Hide()
    {
        StartCoroutine(CanvasGroupHelper.AnimateOpacity(cGroup, false, Multiplier));
        keyBindDisplay.pcView.Hide();
        keyBindDisplay.joystickView.Hide();
        OnCloseView();
    }

    public void JoystickConnected()
    {
        Debug.Log("JoystickConnected");
        var prefs = keyBindPlayerPrefs.Load(ReInput.players.GetPlayer(0));
        joystickBinds.gameObject.SetActive(true);
        keyBindDisplay.joystickView.Clear();
        keyBindDisplay.DrawJoystick(prefs);
        // The joystick view is redrawn but kept hidden until its tab is chosen.
        keyBindDisplay.joystickView.Hide();
    }

    public void JoystickDisconnected()
    {
        Debug.Log("JoystickDisconnected");
        joystickBinds.gameObject.SetActive(false);
        keyBindDisplay.joystickView.Clear();
        keyBindDisplay.joystickView.Hide();
        // Switches back to the PC tab through its click listener.
        pcBinds.onClick.Invoke();
    }

    private void ConfigureConfirmMenu()
    {
        confirmLeave.close();
        confirmLeave.returnToLobby.onClick.AddListener(confirmLeave.close);
        done.onClick.AddListener(Hide);
        restoreDefault.onClick.AddListener(() =>
        {
            var prompt = LocalizationManager.GetTranslation("input_restore_default_prompt");
            confirmLeave.SetPrompt(prompt);
            confirmLeave.open();
            // Paired with the removal in onCloseCallback below, so repeated prompts do not stack
            // RestoreDefault listeners.
            confirmLeave.returnToLobby.onClick.AddListener(RestoreDefault);
        });
        confirmLeave.onCloseCallback += () =>
        {
            confirmLeave.returnToLobby.onClick.RemoveListener(RestoreDefault);
        };
    }

    private void RestoreDefault()
    {
        var player = ReInput.players.GetPlayer(0);
        // The PC tab resets keyboard and mouse maps; the joystick tab resets only joystick maps.
        if (_isPCView)
        {
            player.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
            player.controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
        }
        else
        {
            player.controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
        }

        // Saves the restored maps through Rewired's data store before the display is redrawn from
        // prefs.
        ReInput.userDataStore.Save();
        keyBindDisplay.Redraw(keyBindPlayerPrefs.Load(player));
        Debug.Log("RestoreDefault");
    }
}
