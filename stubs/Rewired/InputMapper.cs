// Stand-in for Rewired's InputMapper: after Start(context) it polls the controller of the context's
// map for the next key or button pressed (or axis pushed past half way) and binds it to the context's
// action in that map, replacing actionElementMapToReplace when given, else adding a binding. If
// nothing comes within options.timeout seconds of unscaled game time (0 = no limit) it times out.
// Events, raised from the frame start where the input is read: StartedEvent (in Start),
// InputMappedEvent then StoppedEvent on a binding, TimedOutEvent then StoppedEvent on a timeout,
// CanceledEvent then StoppedEvent when Stop() ends a running poll. No conflict checking.
using System;
using System.Linq;
using UnityEngine;

namespace Rewired {
    public sealed class InputMapper {
        static InputMapper defaultMapper;
        public static InputMapper Default => defaultMapper ??= new InputMapper();

        Context running;
        float startTime;

        public Options options { get; set; } = new Options();

        /// <summary>Seconds left before the running poll times out (0 when idle or without a timeout).</summary>
        public float timeRemaining => running == null || options.timeout <= 0 ? 0 : Math.Max(0, options.timeout - (Time.unscaledTime - startTime));

        public event Action<StartedEventData> StartedEvent;
        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<TimedOutEventData> TimedOutEvent;
        public event Action<CanceledEventData> CanceledEvent;
        public event Action<StoppedEventData> StoppedEvent;

        /// <summary>Starts polling for the context; a poll already running is canceled first.</summary>
        public bool Start(Context context) {
            if (context == null || context.controllerMap == null || ReInput.data.action(context.actionId) == null) {
                Debug.LogError("Rewired InputMapper: the context needs a controller map and an existing action.");
                return false;
            }
            if (running != null) Stop();
            running = context;
            startTime = Time.unscaledTime;
            StartedEvent?.Invoke(new StartedEventData(this, context));
            return true;
        }

        /// <summary>Stops a running poll: CanceledEvent, then StoppedEvent.</summary>
        public void Stop() {
            var context = running;
            if (context == null) return;
            running = null;
            CanceledEvent?.Invoke(new CanceledEventData(this, context));
            StoppedEvent?.Invoke(new StoppedEventData(this, context));
        }

        // Polls at the start of each frame, after the devices are read.
        internal void update() {
            var context = running;
            if (context == null) return;
            var map = context.controllerMap;
            var c = map.controller;
            for (int i = 0; i < c.buttonCount; i++) {
                if (c.button(i) && !c.buttonBefore(i)) { map_(context, ControllerElementType.Button, i, AxisRange.Full); return; }
            }
            if (c is ControllerWithAxes withAxes && !(c is Mouse)) {
                for (int i = 0; i < withAxes.axisCount; i++) {
                    float v = c.axis(i);
                    if (Math.Abs(v) >= 0.5f) { map_(context, ControllerElementType.Axis, i, v > 0 ? AxisRange.Positive : AxisRange.Negative); return; }
                }
            }
            if (options.timeout > 0 && Time.unscaledTime - startTime >= options.timeout) {
                running = null;
                TimedOutEvent?.Invoke(new TimedOutEventData(this, context));
                StoppedEvent?.Invoke(new StoppedEventData(this, context));
            }
        }

        void map_(Context context, ControllerElementType type, int index, AxisRange half) {
            running = null;
            var map = context.controllerMap;
            var action = ReInput.data.action(context.actionId);
            var e = new ActionElementMap { map = map, actionId = action.id, elementType = type, elementIndex = index };
            // an axis bound to a whole Axis action is used whole; else the half that was pushed
            e.axisRange = type == ControllerElementType.Axis && !(action.type == InputActionType.Axis && context.actionRange == AxisRange.Full) ? half : AxisRange.Full;
            e.axisContribution = action.type == InputActionType.Axis && context.actionRange == AxisRange.Negative ? Pole.Negative : Pole.Positive;
            int at = context.actionElementMapToReplace == null ? -1 : map.elements.IndexOf(context.actionElementMapToReplace);
            if (at >= 0) map.elements[at] = e; else map.elements.Add(e);
            InputMappedEvent?.Invoke(new InputMappedEventData(this, context, e));
            StoppedEvent?.Invoke(new StoppedEventData(this, context));
        }

        internal static void reset() => defaultMapper = null;

        public sealed class Context {
            public int actionId { get; set; }
            public ControllerMap controllerMap { get; set; }
            public AxisRange actionRange { get; set; }
            public ActionElementMap actionElementMapToReplace { get; set; }
        }

        public sealed class Options {
            /// <summary>Seconds to wait for an input before timing out; 0 waits for ever.</summary>
            public float timeout { get; set; } = 5f;
        }

        public abstract class EventData {
            internal EventData(InputMapper inputMapper, Context context) { this.inputMapper = inputMapper; this.context = context; }
            public InputMapper inputMapper { get; }
            public Context context { get; }
        }

        public sealed class StartedEventData : EventData { internal StartedEventData(InputMapper m, Context c) : base(m, c) { } }
        public sealed class TimedOutEventData : EventData { internal TimedOutEventData(InputMapper m, Context c) : base(m, c) { } }
        public sealed class CanceledEventData : EventData { internal CanceledEventData(InputMapper m, Context c) : base(m, c) { } }
        public sealed class StoppedEventData : EventData { internal StoppedEventData(InputMapper m, Context c) : base(m, c) { } }

        public sealed class InputMappedEventData : EventData {
            internal InputMappedEventData(InputMapper m, Context c, ActionElementMap actionElementMap) : base(m, c) { this.actionElementMap = actionElementMap; }
            /// <summary>The new binding.</summary>
            public ActionElementMap actionElementMap { get; }
        }
    }
}
