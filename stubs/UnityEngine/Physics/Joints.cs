// Stand-in for Unity's Joint and FixedJoint. The game's segments follow by their own code, so a
// joint is mostly state: a FixedJoint with no connectedBody holds its body still (anchored to the
// world) until a collision pushes on it harder than breakForce (or breakTorque); then the joint
// breaks: OnJointBreak(force) is sent and the joint is destroyed.
using System;

namespace UnityEngine {
    public class Joint : Component {
        [NonSerialized] internal bool broken;
        public Rigidbody connectedBody { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
    }

    public class FixedJoint : Joint { }
}
