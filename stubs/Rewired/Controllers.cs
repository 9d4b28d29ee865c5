// Stand-in for Rewired's controllers: Controller (with its Axis elements), ControllerWithAxes,
// Keyboard, Mouse and Joystick, ControllerType, the connection event arguments and the controller
// template interfaces. Each controller reads the devices of StandIn/Devices.cs: the keyboard's keys,
// the mouse (at rest here) and the virtual gamepad (axes: sticks and triggers; buttons: face,
// shoulders, Back/Start, stick clicks, D-pad).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Rewired {
    public enum ControllerType { Keyboard = 0, Mouse = 1, Joystick = 2 }

    internal enum ControllerElementType { Axis = 0, Button = 1 }

    public abstract class Controller {
        internal ControllerType type;
        internal int id;
        internal string name;

        public bool GetAnyButton() {
            for (int i = 0; i < buttonCount; i++) if (button(i)) return true;
            return false;
        }

        // ---- elements, for the maps and the InputMapper ----
        internal abstract int buttonCount { get; }
        internal abstract bool button(int index);
        internal abstract bool buttonBefore(int index);
        internal abstract string buttonName(int index);
        internal virtual float axis(int index) => 0;
        internal virtual string axisName(int index, AxisRange range) => null;
        internal virtual int axisIndex(string name) => -1;
        internal abstract int buttonIndex(string name);

        /// <summary>An axis element of a controller: its value is the device's current reading.</summary>
        public sealed class Axis {
            readonly ControllerWithAxes owner;
            readonly int index;
            internal Axis(ControllerWithAxes owner, int index) { this.owner = owner; this.index = index; }
            public float value => owner.axis(index);
        }
    }

    public abstract class ControllerWithAxes : Controller {
        Controller.Axis[] axes;
        internal abstract string[] axisNames { get; }
        public IList<Controller.Axis> Axes => axes ??= Enumerable.Range(0, axisCount).Select(i => new Controller.Axis(this, i)).ToArray();
        public int axisCount => axisNames.Length;
        internal abstract string[] axisPoleNames { get; }   // positive, negative name of each axis, in pairs

        internal override string axisName(int index, AxisRange range) =>
            range == AxisRange.Full ? axisNames[index] : axisPoleNames[index * 2 + (range == AxisRange.Positive ? 0 : 1)];
        internal override int axisIndex(string name) => Array.IndexOf(axisNames, name);
    }

    public sealed class Keyboard : Controller {
        internal Keyboard() { type = ControllerType.Keyboard; name = "Keyboard"; }
        internal override int buttonCount => (int)KeyCode.Menu + 1;
        internal override bool button(int index) => StandIn.Keyboard.isDown((KeyCode)index);
        internal override bool buttonBefore(int index) => StandIn.Keyboard.wasDown((KeyCode)index);
        internal override string buttonName(int index) => keyName((KeyCode)index);
        internal override int buttonIndex(string name) => (int)StandIn.Keyboard.Parse(name);

        /// <summary>A key's display name: "W", "Left Shift", "Space", "Up Arrow", "1".</summary>
        internal static string keyName(KeyCode key) {
            string s = key.ToString();
            if (s.StartsWith("Alpha")) return s.Substring(5);
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                bool boundary = i > 0 && (char.IsUpper(s[i]) && !char.IsUpper(s[i - 1]) || char.IsDigit(s[i]) && !char.IsDigit(s[i - 1]) && s[0] != 'F');
                if (boundary) b.Append(' ');
                b.Append(s[i]);
            }
            return b.ToString();
        }
    }

    internal sealed class Mouse : ControllerWithAxes {
        static readonly string[] names = { "Mouse Horizontal", "Mouse Vertical", "Mouse Wheel" };
        static readonly string[] poles = { "Mouse Right", "Mouse Left", "Mouse Up", "Mouse Down", "Mouse Wheel Up", "Mouse Wheel Down" };
        static readonly string[] buttons = { "Left Mouse Button", "Right Mouse Button", "Middle Mouse Button" };
        internal Mouse() { type = ControllerType.Mouse; name = "Mouse"; }
        internal override string[] axisNames => names;
        internal override string[] axisPoleNames => poles;
        internal override float axis(int index) => StandIn.Devices.mouseDelta[index] * 0.1f;
        internal override int buttonCount => buttons.Length;
        internal override bool button(int index) => StandIn.Devices.mouseButtons[index];
        internal override bool buttonBefore(int index) => StandIn.Devices.mouseBefore[index];
        internal override string buttonName(int index) => buttons[index];
        internal override int buttonIndex(string name) => Array.IndexOf(buttons, name);
    }

    public sealed class Joystick : ControllerWithAxes {
        // The virtual gamepad's layout; StandIn.Joystick holds one value per element.
        internal static readonly string[] gamepadAxes = { "Left Stick X", "Left Stick Y", "Right Stick X", "Right Stick Y", "Left Trigger", "Right Trigger" };
        static readonly string[] poles = {
            "Left Stick Right", "Left Stick Left", "Left Stick Up", "Left Stick Down",
            "Right Stick Right", "Right Stick Left", "Right Stick Up", "Right Stick Down",
            "Left Trigger", "Left Trigger", "Right Trigger", "Right Trigger" };
        internal static readonly string[] gamepadButtons = {
            "A", "B", "X", "Y", "Left Shoulder", "Right Shoulder", "Back", "Start",
            "Left Stick Button", "Right Stick Button", "D-Pad Up", "D-Pad Right", "D-Pad Down", "D-Pad Left" };
        // Vibration set through Player.SetVibration: each motor's level and the time it stops.
        internal readonly float[] motorLevels = new float[2], motorStopTimes = new float[2];

        internal Joystick(int id) { type = ControllerType.Joystick; this.id = id; name = "Virtual Gamepad"; }
        internal override string[] axisNames => gamepadAxes;
        internal override string[] axisPoleNames => poles;
        internal override float axis(int index) => StandIn.Joystick.axes[index];
        internal override int buttonCount => gamepadButtons.Length;
        internal override bool button(int index) => StandIn.Joystick.buttons[index];
        internal override bool buttonBefore(int index) => StandIn.Joystick.before[index];
        internal override string buttonName(int index) => gamepadButtons[index];
        internal override int buttonIndex(string name) => Array.IndexOf(gamepadButtons, name);
    }

    public sealed class ControllerStatusChangedEventArgs : EventArgs {
        internal ControllerStatusChangedEventArgs(ControllerType controllerType) { this.controllerType = controllerType; }
        public ControllerType controllerType { get; }
    }

    public interface IControllerTemplate { }
    public interface IControllerTemplateAxis { }
}
