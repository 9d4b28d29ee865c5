/*
 * Reads the player's current Rewired bindings into the nested category, action and ActionRow
 * dictionary used by the rebind screen. Load builds the rows through KeybindActions and files each
 * keyboard and mouse element map into its row. It adds joystick element maps only when a joystick
 * is connected. Every row is found by action category name and then by the action's descriptive
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using Rewired.Data;
using UnityEngine;

public class KeyBindPlayerPrefs : MonoBehaviour
{
    /// <summary>
    /// These category names are used only when the joystick rows are assembled.
    /// </summary>
    private static readonly string[] Categories = new[] { "Driving", "Misc", "Camera" };

    void Start()
    {
        StartCoroutine(DelayStartAfterInputInitialize());
    }

    /// <summary>
    /// Polls once per frame until Rewired is ready and player 0 exists.
    /// </summary>
    private IEnumerator DelayStartAfterInputInitialize()
    {
        while (!ReInput.isReady || ReInput.players.GetPlayer(0) == null)
        {
            yield return null;
        }
    }

    public Dictionary<string, Dictionary<string, ActionRow>> Load(Player player)
    {
        var keyboardMap = GetControllerMap(ControllerType.Keyboard, player);
        var mouseMap = GetControllerMap(ControllerType.Mouse, player);
        var joystickMap = GetControllerMap(ControllerType.Joystick, player);
        var keybindActions = new KeybindActions(player);
        var categoryMap = keybindActions.ActionRowsByCategoryKeyboard(
            new Dictionary<string, Dictionary<string, ActionRow>>());
        LoadPlayerPrefs(categoryMap, keyboardMap);
        LoadPlayerPrefs(categoryMap, mouseMap);

        // The joystick map is read above in every case but only used when at least one joystick is
        // connected.
        if (ReInput.controllers.joystickCount > 0)
        {
            var playerActionsCategory = ActionRowsByCategoryJoystick(categoryMap, joystickMap);
            LoadJoystickPlayerPrefs(playerActionsCategory, joystickMap);
        }

        return categoryMap;
    }

    private void LoadJoystickPlayerPrefs(Dictionary<string, Dictionary<string, ActionRow>> actionsByCategory,
        ControllerMap controllerMap)
    {
        // The category lookup sits outside the try, so a missing category throws; a missing action
        // row is caught, logged only in debug builds, and skipped.
        foreach (ActionElementMap em in controllerMap.AllMaps)
        {
            InputAction action = ReInput.mapping.GetAction(em.actionId);
            var displayEntryCategoryName = ReInput.mapping.ActionCategories[action.categoryId].name;
            var displayEntry = actionsByCategory[displayEntryCategoryName];
            try
            {
                displayEntry[em.actionDescriptiveName].InsertJoystick(em, controllerMap);
            }
            catch (Exception)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("missing: " + em.actionDescriptiveName);
                }
            }
        }
    }

    /// <summary>
    /// With no try here, an element map whose category or action name has no row throws and stops
    /// the rest of the load.
    /// </summary>
    private void LoadPlayerPrefs(Dictionary<string, Dictionary<string, ActionRow>> actionsByCategory,
        ControllerMap controllerMap)
    {
        var isKeyboard = controllerMap.controllerType == ControllerType.Keyboard;
        foreach (ActionElementMap em in controllerMap.AllMaps)
        {
            var action = ReInput.mapping.GetAction(em.actionId);
            var displayEntryCategoryName = ReInput.mapping.ActionCategories[action.categoryId].name;
            var displayEntry = actionsByCategory[displayEntryCategoryName][em.actionDescriptiveName];

            // Keyboard maps fill at most two slots in order; for mouse maps each insert overwrites
            // the slot, so the last mouse binding for an action wins.
            if (isKeyboard)
            {
                displayEntry.InsertKeyboard(em, controllerMap);
            }
            else
            {
                displayEntry.InsertMouse(em, controllerMap);
            }
        }
    }

    /// <summary>
    /// Returns the categoryMap it was given, so the joystick bindings loaded afterwards go into the
    /// same rows as the keyboard and mouse ones. Dictionary.Add throws if two actions in a category
    /// share a descriptive name.
    /// </summary>
    Dictionary<string, Dictionary<string, ActionRow>> ActionRowsByCategoryJoystick(
        Dictionary<string, Dictionary<string, ActionRow>> categoryMap,
        ControllerMap joystick)
    {
        foreach (var category in Categories)
        {
            var actionsEnumerable = ReInput.mapping.ActionsInCategory(category);
            var categoryDictionary = new Dictionary<string, ActionRow>();

            foreach (var action in actionsEnumerable)
            {
                categoryDictionary.Add(action.descriptiveName, new ActionRow()
                {
                    Action = action,
                    Range = AxisRange.Full,
                    name = action.descriptiveName,
                    joystickControlMap = joystick,
                });
            }
        }

        return categoryMap;
    }

    /// <summary>
    /// Takes the first controller of the type and its map in category 0 and layout 0.
    /// </summary>
    private ControllerMap GetControllerMap(ControllerType controllerType, Player player)
    {
        Controller controller = player.controllers.GetController(controllerType, 0);
        return player.controllers.maps.GetMap(controller, 0, 0);
    }
}
