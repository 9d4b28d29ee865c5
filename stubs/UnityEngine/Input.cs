// Stand-in for Unity's Input (the old input manager) and KeyCode. Keys come from the keyboard that
// the start and the tests feed (StandIn.Keyboard), axes from the project's input manager axes below,
// read from those keys, the virtual gamepad (StandIn.Joystick) and the mouse. No mouse is fed here:
// its position, buttons and motion stay at rest.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine {
    public static class Input {
        // The project's input manager axes: keys (negative, positive), a gamepad axis (-1 for none),
        // the mouse axis (-1 for none), and Unity's gravity/sensitivity/snap for the keys.
        sealed class AxisSetup {
            public string name; public KeyCode[] negative, positive; public int joystickAxis = -1, mouseAxis = -1;
            public float gravity = 3f, sensitivity = 3f, dead = 0.19f; public bool snap = true;
            public float keyValue;
        }

        static readonly AxisSetup[] axes = {
            new AxisSetup { name = "Horizontal", negative = new[] { KeyCode.A, KeyCode.LeftArrow }, positive = new[] { KeyCode.D, KeyCode.RightArrow }, joystickAxis = 0 },
            new AxisSetup { name = "Vertical", negative = new[] { KeyCode.S, KeyCode.DownArrow }, positive = new[] { KeyCode.W, KeyCode.UpArrow }, joystickAxis = 1 },
            new AxisSetup { name = "Mouse X", mouseAxis = 0 },
            new AxisSetup { name = "Mouse Y", mouseAxis = 1 },
            new AxisSetup { name = "XboxRSHorizontal", joystickAxis = 2 },
            new AxisSetup { name = "XboxRSVertical", joystickAxis = 3 },
        };

        public static Vector3 mousePosition => Devices.mousePosition;

        public static bool GetKeyDown(KeyCode key) => StandIn.Keyboard.isDown(key) && !StandIn.Keyboard.wasDown(key);
        public static bool GetKeyUp(KeyCode key) => !StandIn.Keyboard.isDown(key) && StandIn.Keyboard.wasDown(key);
        public static bool GetMouseButton(int button) => button >= 0 && button < Devices.mouseButtons.Length && Devices.mouseButtons[button];

        public static float GetAxis(string axisName) {
            Devices.Touch();
            foreach (var a in axes) {
                if (a.name != axisName) continue;
                float value = a.keyValue;
                if (a.joystickAxis >= 0 && StandIn.Joystick.IsConnected) {
                    float j = StandIn.Joystick.axes[a.joystickAxis];
                    if (Math.Abs(j) > a.dead && Math.Abs(j) > Math.Abs(value)) value = j;
                }
                if (a.mouseAxis >= 0) value = Devices.mouseDelta[a.mouseAxis] * 0.1f;
                return value;
            }
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        // Called by StandIn.Devices at each frame's start, once the keys are read: moves the key-driven
        // axes towards their target as Unity does (sensitivity up, gravity back, snap on reversal).
        internal static void update(float dt) {
            foreach (var a in axes) {
                if (a.positive == null) continue;
                float target = 0;
                foreach (var k in a.positive) if (StandIn.Keyboard.isDown(k)) { target += 1; break; }
                foreach (var k in a.negative) if (StandIn.Keyboard.isDown(k)) { target -= 1; break; }
                if (target == 0) a.keyValue = Mathf.MoveTowards(a.keyValue, 0, a.gravity * dt);
                else {
                    if (a.snap && a.keyValue != 0 && Math.Sign(a.keyValue) != Math.Sign(target)) a.keyValue = 0;
                    a.keyValue = Mathf.MoveTowards(a.keyValue, target, a.sensitivity * dt);
                }
            }
        }

        internal static void reset() {
            foreach (var a in axes) a.keyValue = 0;
        }
    }

    public enum KeyCode {
        None = 0,
        Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270,
        KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
    }
}
