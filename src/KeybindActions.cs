/*
 * Builds the rows of a keybinding screen. For each of the three fixed input categories it turns
 * the Rewired actions into ActionRow entries keyed by display name. Every row carries the player's
 * keyboard, mouse and joystick maps, which the constructor fetches once. Axis actions that are
 * keyboard-enabled split into a positive and a negative row, mouse-enabled axes get one full-range
 * row, and each button action gets one row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using Rewired.Data;
using UnityEngine;
using Action = System.Action;

public class KeybindActions
{
    private readonly ControllerMap _keyboard;

    private static readonly string[] Categories = new[]
        {"Driving", "Misc", "Camera"};

    private readonly ControllerMap _mouse;
    private readonly ControllerMap _joystick;

    public KeybindActions(Player player)
    {
        _keyboard = GetControllerMap(player, ControllerType.Keyboard);
        _mouse = GetControllerMap(player, ControllerType.Mouse);
        _joystick = GetControllerMap(player, ControllerType.Joystick);
    }

    /// <summary>
    /// Takes the player's first controller of the given type and its map in category 0, layout 0.
    /// </summary>
    private ControllerMap GetControllerMap(Player player, ControllerType controllerType)
    {
        Controller controller = player.controllers.GetController(controllerType, 0);
        return player.controllers.maps.GetMap(controller, 0, 0);
    }

    /// <summary>
    /// Fills the caller's dictionary and returns that same instance. It must not already hold any
    /// of the three category names, and no two rows in a category may share a name, because
    /// Dictionary.Add throws on a duplicate key.
    /// </summary>
    public Dictionary<string, Dictionary<string, ActionRow>> ActionRowsByCategoryKeyboard(
        Dictionary<string, Dictionary<string, ActionRow>> categoryMap)
    {
        foreach (var categoryStr in Categories)
        {
            var actions = ReInput.mapping.ActionsInCategory(categoryStr);
            var actionMap = new Dictionary<string, ActionRow>();
            categoryMap.Add(categoryStr, actionMap);

            foreach (var action in actions)
            {
                if (action.type == InputActionType.Axis)
                {
                    if (ControlActionConfig.KeyboardEnabledActions.Contains(action.id))
                    {
                        actionMap.Add(action.positiveDescriptiveName,
                            CreateActionRow(action, AxisRange.Positive, action.positiveDescriptiveName));

                        actionMap.Add(action.negativeDescriptiveName,
                            CreateActionRow(action, AxisRange.Negative, action.negativeDescriptiveName));
                    }
                    else
                    {
                        // Axis actions in neither enabled set get no row at all.
                        if (ControlActionConfig.MouseEnabledActions.Contains(action.id))
                        {
                            actionMap.Add(action.descriptiveName, CreateActionRow(action, AxisRange.Full, action.descriptiveName));
                        }
                    }
                }
                else if (action.type == InputActionType.Button)
                {
                    actionMap.Add(action.descriptiveName, CreateActionRow(action, AxisRange.Full, action.descriptiveName));
                }
            }
        }

        return categoryMap;
    }

    private ActionRow CreateActionRow(InputAction action, AxisRange axisRange, string name)
    {
        return new ActionRow
        {
            Action = action,
            Range = axisRange,
            name = name,
            keyboardControlMap = _keyboard,
            mouseControlMap = _mouse,
            joystickControlMap = _joystick
        };
    }
}
