/*
 * Drives one row of the rebinding list: a localized action label plus buttons for keyboard slots,
 * mouse and joystick. InitPC or InitJoystick fills the labels from an ActionRow and wires each
 * button so a click starts Rewired's InputMapper. A bound slot replaces its existing element map,
 * and an empty slot adds a new binding to that device's controller map.
 */
using I2.Loc;
using Rewired;
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.UI;

public class KeyBindActionRowUI : MonoBehaviour
{
    [SerializeField] private Localize actionLabel;
    [SerializeField] private KeyBindButton[] keyboards;
    [SerializeField] private KeyBindButton mouse;
    [SerializeField] private KeyBindButton joystick;

    private const string uiCategory = "UI";

    /// <summary>
    /// Given name "Jump" and id 3, the object is named "Jump-3" and the label term becomes
    /// "input_action_jump".
    /// </summary>
    private void Init(ActionRow actionRow)
    {
        SetEmpty();
        base.gameObject.name = string.Format("{0}-{1}", actionRow.name, actionRow.Action.id);
        base.gameObject.SetActive(true);
        try
        {
            actionLabel.Term = "input_action_" + actionRow.name.ToLower();
        }
        catch (System.Exception _)
        {
            Debug.LogError(actionLabel);
            Debug.Log(actionRow.name);
        }
    }

    /// <summary>
    /// If a joystick button is assigned, only it is reset and the method returns; the keyboard and
    /// mouse buttons are reset only when there is no joystick button.
    /// </summary>
    private void SetEmpty()
    {
        if (joystick)
        {
            joystick.Init(string.Empty);
            return;
        }

        foreach (KeyBindButton keyboard in keyboards)
        {
            keyboard.Init(string.Empty);
        }

        mouse.Init(string.Empty);
    }

    /// <summary>
    /// A null button means that slot has no binding, so its label is blank.
    /// </summary>
    private string ActionKeyBindDisplay(ActionRowButton button)
    {
        if (button == null)
        {
            return string.Empty;
        }

        return button.Element.elementIdentifierName;
    }

    public void InitJoystick(ActionRow actionRow)
    {
        Init(actionRow);
        // The action id is appended to the label, so an unbound joystick slot for action 3 shows
        // "-3".
        joystick.Init(string.Format("{0}-{1}", ActionKeyBindDisplay(actionRow.joystick), actionRow.Action.id));

        // The lambda reads actionRow.joystick when clicked, not when wired, and picks the replace
        // or add overload from that value.
        joystick.AssignOnClick(() =>
        {
            if (actionRow.joystick != null)
            {
                StartListenRebind(actionRow.joystick, actionRow.joystickControlMap);
            }
            else
            {
                StartListenRebind(actionRow, actionRow.joystickControlMap);
            }
        });
    }

    public void InitPC(ActionRow actionRow)
    {
        Init(actionRow);
        BindKeyboardButton(actionRow);
        BindMouseButton(actionRow);
    }


    void BindMouseButton(ActionRow actionRow)
    {
        if (ControlActionConfig.MouseEnabledActions.Contains(actionRow.Action.id))
        {
            mouse.Init(ActionKeyBindDisplay(actionRow.mouse));
            mouse.AssignOnClick(() =>
            {
                if (actionRow.mouse != null)
                {
                    StartListenRebind(actionRow.mouse, actionRow.mouseControlMap);
                }
                else
                {
                    StartListenRebind(actionRow, actionRow.mouseControlMap);
                }
            });
        }
        else
        {
            mouse.Hide();
        }
    }

    void BindKeyboardButton(ActionRow actionRow)
    {
        bool isEnabled = ControlActionConfig.KeyboardEnabledActions.Contains(actionRow.Action.id);
        // keyboards[i] pairs with actionRow.keyboard[i], whose order comes from the order
        // InsertKeyboard was called.
        for (var i = 0; i < keyboards.Length; i++)
        {
            // The copy k gives each closure its own index; C# shares one variable across all
            // iterations of a for loop, so capturing i would make every click see its final value.
            var k = i;
            var keyboard = keyboards[i];
            if (isEnabled)
            {
                keyboard.Init(ActionKeyBindDisplay(actionRow.keyboard[k]));
                keyboard.AssignOnClick(() =>
                {
                    if (actionRow.keyboard[k] != null)
                    {
                        StartListenRebind(actionRow.keyboard[k], actionRow.keyboardControlMap);
                    }
                    else
                    {
                        StartListenRebind(actionRow, actionRow.keyboardControlMap);
                    }
                });
            }
            else
            {
                keyboard.Hide();
            }
        }
    }


    /// <summary>
    /// Starts listening with no element to replace, so the captured input becomes a new binding for
    /// the action on the given map.
    /// </summary>
    private void StartListenRebind(ActionRow actionRow, ControllerMap controllerMap)
    {
        // Player 0's maps in the "UI" category are switched off before InputMapper listens.
        ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(false, uiCategory);
        var context = new InputMapper.Context()
        {
            actionId = actionRow.Action.id,
            controllerMap = controllerMap,
            actionRange = actionRow.Range
        };

        InputMapper.Default.Start(context);
    }

    /// <summary>
    /// Passing the button's element map makes InputMapper replace that binding instead of adding
    /// another one.
    /// </summary>
    private void StartListenRebind(ActionRowButton button, ControllerMap controllerMap)
    {
        ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(false, uiCategory);
        var context = new InputMapper.Context()
        {
            actionId = button.Action.id,
            controllerMap = controllerMap,
            actionRange = button.Range,
            actionElementMapToReplace = button.Element,
        };

        InputMapper.Default.Start(context);
    }
}
