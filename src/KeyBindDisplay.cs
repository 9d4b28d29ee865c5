/*
 * Builds the rebinding lists from a map of category name to action name to ActionRow. Each
 * category gets a header instance followed by one row instance per action. All of them are
 * siblings under the view's contentRoot, so what appears on screen follows the dictionaries'
 * enumeration order. The PC view shows every action, and the joystick view only shows actions in
 * JoystickEnabledActions.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyBindDisplay : MonoBehaviour
{
    [SerializeField] KeyBindActionRowUI actionRowPrefab;
    [SerializeField] KeyBindActionRowUI joystickActionRowPrefab;
    [SerializeField] KeybindActionGroupUI actionCategoryPrefab;

    public KeyBindView pcView;

    public KeyBindView joystickView;

    public void DrawPC(Dictionary<string, Dictionary<string, ActionRow>> actionsByCategory)
    {
        foreach (var actionCategory in actionsByCategory)
        {
            var actionCategoryUI = Instantiate(actionCategoryPrefab, pcView.contentRoot);
            actionCategoryUI.Init(actionCategory.Key);

            foreach (var action in actionCategory.Value)
            {
                var actionRowUI = Instantiate(actionRowPrefab, pcView.contentRoot);
                actionRowUI.InitPC(action.Value);
            }
        }
    }

    /// <summary>
    /// The category header is created before filtering, so a category with no joystick-enabled
    /// actions still shows an empty header.
    /// </summary>
    public void DrawJoystick(Dictionary<string, Dictionary<string, ActionRow>> actionsByCategory)
    {
        foreach (var actionCategory in actionsByCategory)
        {
            var actionCategoryUI = Instantiate(actionCategoryPrefab, joystickView.contentRoot);
            actionCategoryUI.Init(actionCategory.Key);

            foreach (var action in actionCategory.Value)
            {
                if (ControlActionConfig.JoystickEnabledActions.Contains(action.Value.Action.id))
                {
                    var actionRowUI = Instantiate(joystickActionRowPrefab, joystickView.contentRoot);
                    actionRowUI.InitJoystick(action.Value);
                }
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the old rows remain briefly while the new
    /// ones are added after them.
    /// </summary>
    public void Redraw(Dictionary<string, Dictionary<string, ActionRow>> actionsByCategory)
    {
        joystickView.Clear();
        pcView.Clear();
        DrawPC(actionsByCategory);
        DrawJoystick(actionsByCategory);
    }
}
