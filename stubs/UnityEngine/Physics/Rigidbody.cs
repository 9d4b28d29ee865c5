// Stand-in for Unity's Rigidbody and ForceMode. Forces are gathered as velocity changes and taken
// in by the next physics step (StandIn.PhysicsWorld), which adds gravity, applies drag, moves the
// body and keeps it out of the ground and of solid colliders. Position and rotation are the
// transform's; writing them moves the transform at once. Angular inertia is taken as mass times
// 1 m² (used only by the Force and Impulse modes of torques).
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine {
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component {
        [NonSerialized] internal Vector3 vel, angVel;        // Unity doesn't copy velocities on Instantiate
        [NonSerialized] internal Vector3 dv, dw;             // velocity changes waiting for the step
        [NonSerialized] internal Vector3? movePos;
        [NonSerialized] internal Quaternion? moveRot;
        [NonSerialized] internal Vector3 prePos;             // pose and depth noted at the start of a step
        [NonSerialized] internal Quaternion preRot;
        [NonSerialized] internal int depth;
        [NonSerialized] internal bool held;                  // anchored by an unbroken world FixedJoint
        [NonSerialized] internal bool resting;               // stood on the ground or a solid this step
        [NonSerialized] internal Vector3 motion;             // a kinematic body's velocity from MovePosition
        [NonSerialized] internal readonly List<Collider> ownColliders = new List<Collider>();
        [NonSerialized] internal readonly List<WheelCollider> wheels = new List<WheelCollider>();
        float _mass = 1f;

        public float mass { get => _mass; set => _mass = Math.Max(value, 1e-7f); }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        /// <summary>Relative to the transform's position, in its rotation (not scaled).</summary>
        public Vector3 centerOfMass { get; set; }

        public Vector3 velocity { get => vel; set => vel = value; }
        public Vector3 angularVelocity { get => angVel; set => angVel = value; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        internal Vector3 worldCenterOfMass => transform.position + transform.rotation * centerOfMass;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
            switch (mode) {
                case ForceMode.Force: dv += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: dv += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: dv += force / mass; break;
                default: dv += force; break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) {
            switch (mode) {
                case ForceMode.Force: dw += torque * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: dw += torque * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: dw += torque / mass; break;
                default: dw += torque; break;
            }
        }

        /// <summary>The force, plus the torque of its lever arm around the centre of mass.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        /// <summary>
        /// Pushes the body away from the explosion, the force falling linearly to zero at the radius
        /// (full force everywhere when the radius is 0); upwardsModifier lowers the explosion's centre
        /// by that much, which lifts what it pushes.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force) {
            Vector3 com = worldCenterOfMass;
            float distance = Vector3.Distance(com, explosionPosition);
            if (explosionRadius > 0 && distance > explosionRadius) return;
            float scale = explosionRadius > 0 ? 1f - distance / explosionRadius : 1f;
            Vector3 dir = (com - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            if (dir == Vector3.zero) dir = Vector3.up;
            AddForce(dir * (explosionForce * scale), mode);
        }

        /// <summary>Moves the body there at the next physics step.</summary>
        public void MovePosition(Vector3 position) => movePos = position;
        public void MoveRotation(Quaternion rot) => moveRot = rot;

        void Awake() => PhysicsWorld.init();
        void OnEnable() => PhysicsWorld.bodies.Add(this);
        void OnDisable() => PhysicsWorld.bodies.Remove(this);
    }
}
