/*
 * Holds one action's bindings for the rebinding screen: up to two keyboard slots, one mouse slot
 * and one joystick slot, plus the controller map each device column rebinds into. Each Insert call
 * wraps an element map in an ActionRowButton that copies this row's Range and Action at that
 * moment.
 */
using Rewired;
using Rewired.Data;

public class ActionRow
{
    public AxisRange Range;
    public InputAction Action;
    public string name;
    public ActionRowButton mouse;
    /// <summary>
    /// Fixed at two slots; keyboardCount is the next free index, so a third InsertKeyboard call
    /// returns without storing anything.
    /// </summary>
    public ActionRowButton[] keyboard = new ActionRowButton[2];
    int keyboardCount = 0;
    public ControllerMap keyboardControlMap;
    public ControllerMap mouseControlMap;
    public ControllerMap joystickControlMap;
    public ActionRowButton joystick;

    public void InsertJoystick(ActionElementMap elementMap, ControllerMap controllerMap)
    {
        joystick = CreateButtonUI(elementMap, controllerMap);
    }

    public void InsertKeyboard(ActionElementMap elementMap, ControllerMap controllerMap)
    {
        if (keyboard.Length <= keyboardCount) return;
        keyboard[keyboardCount] = CreateButtonUI(elementMap, controllerMap);
        keyboardCount++;
    }

    public void InsertMouse(ActionElementMap elementMap, ControllerMap controllerMap)
    {
        mouse = CreateButtonUI(elementMap, controllerMap);
    }

    /// <summary>
    /// Range and Action are copied by value here, so they must be set on the row before any Insert
    /// call or the button keeps the defaults.
    /// </summary>
    private ActionRowButton CreateButtonUI(ActionElementMap elementMap, ControllerMap controllerMap)
    {
        return new ActionRowButton()
        {
            Element = elementMap,
            ControllerMap = controllerMap,
            Range = Range,
            Action = Action
        };
    }
}
