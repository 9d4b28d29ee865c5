// Stand-in for the Animator Controller assets that Unity's editor holds: the start sets up, per
// Animator component, the states and animation events that the game's code relies on. The set-up is
// kept in the Animator's own fields, so Instantiate copies it with the Animator.
using UnityEngine;

namespace StandIn {
    public static class Animations {
        /// <summary>Once the Animator has been in stateName for time seconds, methodName is called on its object's scripts.</summary>
        public static void AddEvent(Animator animator, string stateName, float time, string methodName) =>
            animator.events.Add(new Animator.EventMark { state = stateName, time = time, method = methodName });

        /// <summary>SetBool(parameter, value) that changes the bool enters stateName (a transition on that condition).</summary>
        public static void AddBoolTransition(Animator animator, string parameter, bool value, string stateName) =>
            animator.boolTransitions.Add(new Animator.BoolTransition { parameter = parameter, value = value, state = stateName });

        /// <summary>After time seconds in stateName the Animator moves on to nextState (a transition on exit time).</summary>
        public static void AddExitTransition(Animator animator, string stateName, float time, string nextState) =>
            animator.exits.Add(new Animator.ExitTransition { state = stateName, time = time, next = nextState });

        /// <summary>While the Animator plays stateName, group's alpha moves to alpha (over seconds for a full 0..1 change) and is held there.</summary>
        public static void AddFade(Animator animator, string stateName, CanvasGroup group, float alpha, float seconds) =>
            animator.fades.Add(new Animator.Fade { state = stateName, group = group, alpha = alpha, seconds = seconds });

        /// <summary>While the Animator plays stateName, target is shown (active) or hidden, as a clip animating its active flag does.</summary>
        public static void AddActivation(Animator animator, string stateName, GameObject target, bool active) =>
            animator.activations.Add(new Animator.Activation { state = stateName, target = target, active = active });

        /// <summary>The state the Animator starts in when enabled (entered now if it has no state yet).</summary>
        public static void SetDefaultState(Animator animator, string stateName) {
            animator.defaultState = stateName ?? "";
            if (animator.state == "") animator.enter(animator.defaultState);
        }

        /// <summary>The name of the Animator's current state ("" before any).</summary>
        public static string StateName(Animator animator) => animator.state ?? "";
    }
}
