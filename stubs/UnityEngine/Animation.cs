// Stand-in for Unity's Animator and AnimatorStateInfo: a state machine by state names, without
// poses. It holds a current state and how long it has been in it (game time, while the Animator is
// enabled on an active object), the bool parameters set on it, and what the start sets up through
// StandIn.Animations in place of the controller asset: a default state, a state entered when a bool
// is set to a value, a state that moves on to another after a time, and animation events that call a
// method on the object's scripts once a state has run for a time, and fades of a CanvasGroup's alpha
// that a state's clip animates, and objects it shows or hides. Play enters a state by name.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine {
    public sealed class Animator : Behaviour {
        // the controller, set up by the start (copied by Instantiate)
        [Serializable] internal struct EventMark { public string state; public float time; public string method; }
        [Serializable] internal struct BoolTransition { public string parameter; public bool value; public string state; }
        [Serializable] internal struct ExitTransition { public string state; public float time; public string next; }
        internal string defaultState = "";
        internal List<EventMark> events = new List<EventMark>();
        internal List<BoolTransition> boolTransitions = new List<BoolTransition>();
        internal List<ExitTransition> exits = new List<ExitTransition>();
        // a class, so that Instantiate points its group at the copy's
        [Serializable] internal sealed class Fade { public string state; public CanvasGroup group; public float alpha, seconds; }
        internal List<Fade> fades = new List<Fade>();
        // objects that a state's clip shows or hides (it animates their active flag)
        [Serializable] internal sealed class Activation { public string state; public GameObject target; public bool active; }
        internal List<Activation> activations = new List<Activation>();

        // the running state (Unity starts a copy afresh)
        [NonSerialized] internal string state;
        [NonSerialized] private float stateTime;
        [NonSerialized] private int entries;
        [NonSerialized] private readonly List<int> fired = new List<int>();
        [NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(layerIndex == 0 ? state ?? "" : "");

        /// <summary>Enters the state from its start (staying in it if it is the current one).</summary>
        public void Play(string stateName) {
            if (state != stateName) enter(stateName);
        }

        public void SetBool(string name, bool value) {
            bools.TryGetValue(name, out bool old);
            bools[name] = value;
            if (old == value) return;
            foreach (var t in boolTransitions)
                if (t.parameter == name && t.value == value) { Play(t.state); return; }
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        internal void enter(string stateName) {
            state = stateName ?? "";
            stateTime = 0f;
            entries++;
            fired.Clear();
        }

        void OnEnable() { if (state == null) enter(defaultState); }

        // Unity puts the Animator back to its default state and parameters when its object is deactivated
        void OnDisable() {
            if (gameObject.activeInHierarchy) return;
            state = null;
            bools.Clear();
        }

        void Update() {
            if (state == null) enter(defaultState);
            stateTime += Time.deltaTime;
            for (int step = 0; step < 16 && runDue(); step++) { }
            // a clip writes its animated values every frame while its state plays
            foreach (var f in fades)
                if (f.state == state && f.group != null)
                    f.group.alpha = f.seconds <= 0f ? f.alpha : Mathf.MoveTowards(f.group.alpha, f.alpha, Time.deltaTime / f.seconds);
            foreach (var a in activations)
                if (a.state == state && a.target != null && a.target.activeSelf != a.active) a.target.SetActive(a.active);
        }

        // fires the events that are due and takes a due exit; true if it entered another state
        bool runDue() {
            int entry = entries;
            for (int i = 0; i < events.Count; i++) {
                var e = events[i];
                if (e.state != state || e.time > stateTime || fired.Contains(i)) continue;
                fired.Add(i);
                fire(e.method);
                if (entries != entry || !isLive) return false;
            }
            foreach (var x in exits) {
                if (x.state != state || stateTime < x.time) continue;
                float over = stateTime - x.time;
                enter(x.next);
                stateTime = over;
                return true;
            }
            return false;
        }

        void fire(string method) {
            int receivers = 0;
            foreach (var c in gameObject.components.ToArray()) {
                if (!(c is MonoBehaviour) || c.destroyed || Engine.findMethod(c.GetType(), method) == null) continue;
                receivers++;
                Engine.SendMessage(c, method);
            }
            if (receivers == 0) Debug.LogError("'" + name + "' AnimationEvent '" + method + "' has no receiver!");
        }
    }

    public struct AnimatorStateInfo {
        private readonly string stateName;
        internal AnimatorStateInfo(string stateName) { this.stateName = stateName; }

        /// <summary>True for the state's name, alone or after its layer's ("Base Layer.Stay").</summary>
        public bool IsName(string name) => stateName != "" && (name == stateName || name == "Base Layer." + stateName);
    }
}
