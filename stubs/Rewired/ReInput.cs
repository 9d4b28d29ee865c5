// Stand-in for Rewired's ReInput: the input manager's entry point. It reads its data (actions,
// categories, default maps) from data/ on first use, holds one player (id 0) with the keyboard and
// the mouse, adds the virtual gamepad (StandIn.Joystick) when it is plugged in, updates the players
// at the start of every frame, and knows the UserDataStore on the "Rewired Input Manager" object.
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired.Data;
using UnityEngine;

namespace Rewired {
    public static class ReInput {
        static InputData loaded;
        static State state;

        sealed class State {
            public readonly Keyboard keyboard = new Keyboard();
            public readonly Mouse mouse = new Mouse();
            public readonly List<Joystick> joysticks = new List<Joystick>();
            public readonly List<Player> players = new List<Player>();
            public UserDataStore store;
        }

        static ReInput() {
            StandIn.Devices.Touch();
            StandIn.Devices.Updated += update;
            StandIn.Engine.Resetting += reset;
        }

        internal static InputData data => loaded ??= InputData.load();

        static State s {
            get {
                if (state == null) {
                    state = new State();
                    _ = data;
                    state.players.Add(new Player(0, "Player0", new Controller[] { state.keyboard, state.mouse }));
                }
                return state;
            }
        }

        public static bool isReady => s != null;
        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();
        public static UserDataStore userDataStore => s.store;

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public sealed class PlayerHelper {
            internal PlayerHelper() { }
            public Player GetPlayer(int playerId) {
                var p = s.players.FirstOrDefault(x => x.id == playerId);
                if (p == null) Debug.LogError("Rewired: no player with id " + playerId);
                return p;
            }
        }

        public sealed class ControllerHelper {
            internal ControllerHelper() { }
            public int joystickCount => s.joysticks.Count;
        }

        public sealed class MappingHelper {
            internal MappingHelper() { }
            public IList<InputCategory> ActionCategories => data.categories.AsReadOnly();
            public IEnumerable<InputAction> ActionsInCategory(string categoryName) {
                var category = data.categories.FirstOrDefault(c => c.name == categoryName);
                return category == null ? Enumerable.Empty<InputAction>() : data.actions.Where(a => a.categoryId == category.id).ToList();
            }
            public InputAction GetAction(int actionId) => data.action(actionId);
        }

        // ---- the store, the gamepad and the frame update (called by the stand-ins) ----

        internal static void register(UserDataStore store) {
            if (s.store != null && s.store != store) return;
            s.store = store;
            store.initialize();
        }

        internal static void unregister(UserDataStore store) {
            if (state != null && state.store == store) state.store = null;
        }

        internal static void joystickConnected() {
            var joystick = new Joystick(0);
            s.joysticks.Add(joystick);
            foreach (var p in s.players) p.addController(joystick);
            var args = new ControllerStatusChangedEventArgs(ControllerType.Joystick);
            if (s.store != null) s.store.connected(args);
            ControllerConnectedEvent?.Invoke(args);
        }

        internal static void joystickDisconnected() {
            if (state == null || state.joysticks.Count == 0) return;
            var joystick = state.joysticks[0];
            state.joysticks.Remove(joystick);
            foreach (var p in state.players) p.removeController(joystick);
            var args = new ControllerStatusChangedEventArgs(ControllerType.Joystick);
            if (state.store != null) state.store.disconnected(args);
            ControllerDisconnectedEvent?.Invoke(args);
        }

        static void update() {
            if (state == null) return;
            foreach (var p in state.players) p.update();
            InputMapper.Default.update();
        }

        static void reset() {
            state = null;
            ControllerConnectedEvent = null;
            ControllerDisconnectedEvent = null;
            InputMapper.reset();
        }
    }
}
