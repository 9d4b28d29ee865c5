// Stand-in for the player's input devices: the keyboard and a virtual gamepad that the start and the
// tests drive. Their state is read at the start of every frame (StandIn.Engine.FrameStart), so a key
// pressed between frames is down from the next frame on, and Unity's Input and Rewired see it there.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StandIn {
    /// <summary>The keyboard the start and the tests type on.</summary>
    public static class Keyboard {
        sealed class Hold { public int frames; public bool fresh = true; }   // frames left down; negative: until Release; fresh: not yet read
        static readonly Dictionary<KeyCode, Hold> holds = new Dictionary<KeyCode, Hold>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        /// <summary>Presses a key from the next frame on (a new press, even if it is down): for one frame when seconds is 0, else for that much game time; negative holds it until Release.</summary>
        public static void Press(KeyCode key, float seconds = 0) {
            Devices.Touch();
            // a frame is Engine.FrameTime of unscaled game time: count the frames that cover the seconds
            holds[key] = new Hold { frames = seconds < 0 ? -1 : Math.Max(1, (int)Math.Ceiling(seconds / Engine.FrameTime - 1e-3)) };
        }

        /// <summary>Lets a held key go: it is up from the next frame on.</summary>
        public static void Release(KeyCode key) => holds.Remove(key);

        /// <summary>A key from its name, case-insensitive: KeyCode names ("Space", "LeftShift", "J", "F1"), digits, "Up"/"Down"/"Left"/"Right", "Enter", "Esc", "Shift", "Ctrl", "Alt", display names like "Left Shift".</summary>
        public static KeyCode Parse(string name) {
            string n = (name ?? "").Replace(" ", "").Trim();
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            switch (n.ToLowerInvariant()) {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.Return;
                case "esc": return KeyCode.Escape;
                case "shift": return KeyCode.LeftShift;
                case "ctrl": case "control": case "leftctrl": return KeyCode.LeftControl;
                case "alt": return KeyCode.LeftAlt;
            }
            if (n.Length > 0 && !char.IsDigit(n[0]) && Enum.TryParse(n, true, out KeyCode key) && Enum.IsDefined(key)) return key;
            throw new ArgumentException("Unknown key: " + name);
        }

        internal static bool isDown(KeyCode key) { Devices.Touch(); return down.Contains(key); }
        internal static bool wasDown(KeyCode key) => before.Contains(key);
        internal static bool any => down.Count > 0;

        internal static void update() {
            before.Clear();
            before.UnionWith(down);
            down.Clear();
            foreach (var pair in holds.ToArray()) {
                if (pair.Value.frames == 0) { holds.Remove(pair.Key); continue; }
                down.Add(pair.Key);
                // a new press of a key that was down reads as released and pressed again
                if (pair.Value.fresh) before.Remove(pair.Key);
                pair.Value.fresh = false;
                if (pair.Value.frames > 0) pair.Value.frames--;
            }
        }

        internal static void reset() { holds.Clear(); down.Clear(); before.Clear(); }
    }

    /// <summary>A virtual gamepad that the start plugs in and out (Rewired sees it as a joystick).</summary>
    public static class Joystick {
        internal static readonly float[] axes = new float[Rewired.Joystick.gamepadAxes.Length];
        internal static readonly bool[] buttons = new bool[Rewired.Joystick.gamepadButtons.Length];
        internal static readonly bool[] before = new bool[Rewired.Joystick.gamepadButtons.Length];
        internal static bool IsConnected { get; private set; }

        /// <summary>Plugs the gamepad in: Rewired adds it to its joysticks and to the player with its default maps and raises ControllerConnectedEvent at once.</summary>
        public static void Connect() {
            Devices.Touch();
            if (IsConnected) return;
            clear();
            IsConnected = true;
            Rewired.ReInput.joystickConnected();
        }

        /// <summary>Unplugs the gamepad: Rewired drops it and raises ControllerDisconnectedEvent at once.</summary>
        public static void Disconnect() {
            if (!IsConnected) return;
            IsConnected = false;
            clear();
            Rewired.ReInput.joystickDisconnected();
        }

        static void clear() { Array.Clear(axes); Array.Clear(buttons); Array.Clear(before); }
        internal static void update() => Array.Copy(buttons, before, buttons.Length);
        internal static void reset() { IsConnected = false; clear(); }
    }

    // Reads the devices at each frame's start, then lets Rewired read them; drops all on Engine.Reset.
    internal static class Devices {
        internal static Vector3 mousePosition;
        internal static readonly float[] mouseDelta = new float[3];
        internal static readonly bool[] mouseButtons = new bool[3], mouseBefore = new bool[3];
        /// <summary>Raised at each frame's start after the devices are read (Rewired updates its players here).</summary>
        internal static event Action Updated;

        static Devices() {
            Engine.FrameStart += frame;
            Engine.Resetting += reset;
        }

        /// <summary>Makes sure the devices are hooked to the engine's frames.</summary>
        internal static void Touch() { }

        static void frame() {
            Keyboard.update();
            Joystick.update();
            Array.Copy(mouseButtons, mouseBefore, mouseButtons.Length);
            Input.update(Time.unscaledDeltaTime);
            Updated?.Invoke();
        }

        static void reset() {
            Keyboard.reset();
            Joystick.reset();
            Input.reset();
            mousePosition = Vector3.zero;
            Array.Clear(mouseDelta); Array.Clear(mouseButtons); Array.Clear(mouseBefore);
        }
    }
}
