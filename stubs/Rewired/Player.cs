// Stand-in for Rewired's Player: the actions' values read each frame from the player's controllers
// through their ENABLED maps (keys and buttons drive 0/1, axes their reading; an Axis action's keys
// are smoothed for GetAxis as Rewired's default input behavior does, GetAxisRaw is unsmoothed), the
// player's controllers (Player.ControllerHelper) and their maps (MapHelper), vibration kept as state,
// and the save data as a snapshot of the maps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired {
    public sealed class Player {
        // Rewired's default input behavior for keys on Axis actions
        const float digitalSensitivity = 3f, digitalGravity = 3f, buttonThreshold = 0.5f;

        sealed class ActionState {
            public bool button, before;
            public float raw, value, smoothed;
            public ControllerType source = ControllerType.Keyboard;
        }

        internal readonly int id;
        internal readonly string name;
        readonly List<Controller> owned = new List<Controller>();
        readonly List<ControllerMap> maps = new List<ControllerMap>();
        readonly Dictionary<int, ActionState> states = new Dictionary<int, ActionState>();
        readonly HashSet<string> unknown = new HashSet<string>();

        internal Player(int id, string name, IEnumerable<Controller> controllers) {
            this.id = id; this.name = name;
            this.controllers = new ControllerHelper(this);
            foreach (var a in ReInput.data.actions) states[a.id] = new ActionState();
            foreach (var c in controllers) addController(c);
        }

        public ControllerHelper controllers { get; }

        public bool GetButton(string actionName) => state(actionName)?.button ?? false;
        public bool GetButton(int actionId) => state(actionId)?.button ?? false;
        public bool GetButtonDown(string actionName) { var s = state(actionName); return s != null && s.button && !s.before; }
        public bool GetButtonDown(int actionId) { var s = state(actionId); return s != null && s.button && !s.before; }
        public bool GetButtonUp(string actionName) { var s = state(actionName); return s != null && !s.button && s.before; }
        public bool GetButtonUp(int actionId) { var s = state(actionId); return s != null && !s.button && s.before; }
        public float GetAxis(string actionName) => state(actionName)?.value ?? 0;
        public float GetAxis(int actionId) => state(actionId)?.value ?? 0;
        public float GetAxisRaw(string actionName) => state(actionName)?.raw ?? 0;
        public float GetAxisRaw(int actionId) => state(actionId)?.raw ?? 0;
        public bool GetAnyButton() => states.Values.Any(s => s.button);

        /// <summary>True when the action's last input came from that type of controller (the keyboard before any input).</summary>
        public bool IsCurrentInputSource(string actionName, ControllerType controllerType) => state(actionName)?.source == controllerType;

        /// <summary>Sets a vibration motor of the player's joysticks for duration seconds (kept as state; nothing shakes).</summary>
        public void SetVibration(int motorIndex, float motorLevel, float duration) {
            foreach (var j in owned.OfType<Joystick>()) {
                if (motorIndex < 0 || motorIndex >= j.motorLevels.Length) continue;
                j.motorLevels[motorIndex] = Mathf.Clamp01(motorLevel);
                j.motorStopTimes[motorIndex] = duration > 0 ? Time.unscaledTime + duration : float.PositiveInfinity;
            }
        }

        /// <summary>The player's data to save: a copy of its controller maps.</summary>
        public PlayerSaveData GetSaveData(bool userAssignableMapsOnly) => new PlayerSaveData(maps.Select(copy).ToList());

        static ControllerMap copy(ControllerMap m) {
            var c = new ControllerMap { controller = m.controller, categoryId = m.categoryId, layoutId = m.layoutId, enabled = m.enabled };
            c.elements.AddRange(m.elements.Select(e => e.copy(c)));
            return c;
        }

        ActionState state(string actionName) {
            var action = ReInput.data.action(actionName);
            if (action == null) {
                if (unknown.Add(actionName)) Debug.LogError("Rewired: the action \"" + actionName + "\" does not exist.");
                return null;
            }
            return states[action.id];
        }

        ActionState state(int actionId) {
            if (states.TryGetValue(actionId, out var s)) return s;
            if (unknown.Add(actionId.ToString())) Debug.LogError("Rewired: no action has id " + actionId + ".");
            return null;
        }

        // ---- controllers and maps ----

        internal void addController(Controller c) {
            owned.Add(c);
            maps.AddRange(ReInput.data.defaultMaps(c));
        }

        internal void removeController(Controller c) {
            owned.Remove(c);
            maps.RemoveAll(m => m.controller == c);
        }

        // Reads every action from the enabled maps at the start of the frame.
        internal void update() {
            float dt = Time.unscaledDeltaTime;
            foreach (var j in owned.OfType<Joystick>())
                for (int i = 0; i < j.motorLevels.Length; i++) if (Time.unscaledTime >= j.motorStopTimes[i]) j.motorLevels[i] = 0;
            var digital = new Dictionary<int, float>();
            var analog = new Dictionary<int, float>();
            var strongest = new Dictionary<int, float>();
            foreach (var s in states.Values) { s.before = s.button; s.button = false; }
            foreach (var map in maps) {
                if (!map.enabled) continue;
                foreach (var e in map.elements) {
                    if (!e.enabled || !states.TryGetValue(e.actionId, out var s)) continue;
                    float v = e.value(map.controller);
                    if (e.elementType == ControllerElementType.Button) digital[e.actionId] = digital.GetValueOrDefault(e.actionId) + v;
                    else if (Math.Abs(v) > Math.Abs(analog.GetValueOrDefault(e.actionId))) analog[e.actionId] = v;
                    if (Math.Abs(v) >= buttonThreshold) s.button = true;
                    // a key released and pressed again between two frames makes a new press of the action
                    if (e.elementType == ControllerElementType.Button && v != 0 && !map.controller.buttonBefore(e.elementIndex)) s.before = false;
                    if (v != 0 && Math.Abs(v) > strongest.GetValueOrDefault(e.actionId)) {
                        strongest[e.actionId] = Math.Abs(v);
                        s.source = map.controller.type;
                    }
                }
            }
            foreach (var action in ReInput.data.actions) {
                var s = states[action.id];
                float d = Mathf.Clamp(digital.GetValueOrDefault(action.id), -1, 1), a = analog.GetValueOrDefault(action.id);
                s.raw = Math.Abs(d) >= Math.Abs(a) ? d : a;
                if (action.type == InputActionType.Axis) {
                    if (d == 0) s.smoothed = Mathf.MoveTowards(s.smoothed, 0, digitalGravity * dt);
                    else {
                        if (s.smoothed != 0 && Math.Sign(s.smoothed) != Math.Sign(d)) s.smoothed = 0;
                        s.smoothed = Mathf.MoveTowards(s.smoothed, d, digitalSensitivity * dt);
                    }
                    s.value = Math.Abs(s.smoothed) >= Math.Abs(a) ? s.smoothed : a;
                } else s.value = s.raw;
            }
        }

        public sealed class ControllerHelper {
            readonly Player player;
            internal ControllerHelper(Player player) { this.player = player; maps = new MapHelper(player); }

            public Keyboard Keyboard => player.owned.OfType<Keyboard>().FirstOrDefault();
            public IList<Joystick> Joysticks => player.owned.OfType<Joystick>().ToList().AsReadOnly();
            public int joystickCount => player.owned.OfType<Joystick>().Count();
            public MapHelper maps { get; }

            public Controller GetController(ControllerType controllerType, int controllerId) =>
                player.owned.FirstOrDefault(c => c.type == controllerType && c.id == controllerId);

            public sealed class MapHelper {
                readonly Player player;
                internal MapHelper(Player player) { this.player = player; }

                public ControllerMap GetMap(Controller controller, int categoryId, int layoutId) =>
                    controller == null ? null : player.maps.FirstOrDefault(m => m.controller == controller && m.categoryId == categoryId && m.layoutId == layoutId);

                /// <summary>Replaces the maps of the player's controllers of that type with fresh default maps.</summary>
                public void LoadDefaultMaps(ControllerType controllerType) {
                    foreach (var c in player.owned.Where(c => c.type == controllerType).ToList()) {
                        player.maps.RemoveAll(m => m.controller == c);
                        player.maps.AddRange(ReInput.data.defaultMaps(c));
                    }
                }

                public void SetMapsEnabled(bool state, int categoryId) {
                    foreach (var m in player.maps) if (m.categoryId == categoryId) m.enabled = state;
                }

                public void SetMapsEnabled(bool state, string categoryName) {
                    var category = ReInput.data.mapCategory(categoryName);
                    if (category == null) { Debug.LogError("Rewired: no map category named " + categoryName); return; }
                    SetMapsEnabled(state, category.id);
                }
            }
        }
    }

    /// <summary>What Player.GetSaveData returns: a snapshot of the player's controller maps.</summary>
    public sealed class PlayerSaveData {
        internal readonly List<ControllerMap> controllerMaps;
        internal PlayerSaveData(List<ControllerMap> maps) { controllerMaps = maps; }
    }
}
