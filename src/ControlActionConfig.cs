/*
 * Static sets of Rewired action ids that decide which binding columns the rebind screen offers for
 * an action. KeyBindActionRowUI checks the keyboard and mouse sets per row, and KeyBindDisplay
 * skips joystick rows whose id is missing from the joystick set.
 */
using System.Collections.Generic;

public class ControlActionConfig
{
    public static HashSet<int> KeyboardEnabledActions = new HashSet<int>()
    {
        0,
        1,
        2,
        6,
        11,
        23,
        9,
        10,
        21,
        22,
        7,
        8,
        12,
        15,
        16,
        17,
        20
    };

    /// <summary>
    /// An id present in both this set and KeyboardEnabledActions, such as 15 or 23, gets both a
    /// keyboard and a mouse column.
    /// </summary>
    public static HashSet<int> MouseEnabledActions = new HashSet<int>()
    {
        3,
        4,
        5,
        13,
        14,
        23,
        15,
    };

    public static HashSet<int> JoystickEnabledActions = new HashSet<int>()
    {
        0,
        1,
        5,
        4,
        6,
        11,
        23,
        9,
        10,
        21,
        22,
        7,
        8,
        12,
        13,
        14,
        15,
        16,
    };
}
