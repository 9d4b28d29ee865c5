// Stand-in for Unity's colliders: Collider, BoxCollider, CapsuleCollider, SphereCollider and
// WheelCollider (with JointSpring and WheelHit). Each collider has a world box: its shape's box
// (a capsule's or sphere's too), rotated and scaled with its transform, and the axis-aligned box
// around that (bounds); the physics step (StandIn.PhysicsWorld) uses them for contacts, triggers and
// queries. A wheel is a downward probe, not a solid: it is grounded when its wheel reaches the
// ground plane (y = 0) or the top of a solid collider.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine {
    public class Collider : Component {
        bool _enabled = true;
        [NonSerialized] internal Vector3 wmin, wmax;        // world axis-aligned box, worked out each physics step
        [NonSerialized] internal Vector3 oc, ox, oy, oz, oe; // world oriented box: centre, unit axes, half sizes
        [NonSerialized] internal Rigidbody body;            // attachedRigidbody, cached each physics step
        [NonSerialized] internal int bodyIndex = -1;        // place among the colliders on bodies this step
        [NonSerialized] internal int stamp;                 // the last grid query that found it
        [NonSerialized] internal HashSet<Collider> ignored; // pairs set by Physics.IgnoreCollision

        public bool isTrigger { get; set; }

        /// <summary>A disabled collider takes part in nothing.</summary>
        public bool enabled { get => _enabled; set => setEnabled(ref _enabled, value); }
        internal override bool isLive => base.isLive && _enabled;

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody => PhysicsWorld.findBody(this);

        public Bounds bounds {
            get {
                updateBounds();
                var b = new Bounds();
                b.SetMinMax(wmin, wmax);
                return b;
            }
        }

        internal bool solid => !isTrigger && !(this is WheelCollider);

        /// <summary>The shape's box in local space: its centre and half size.</summary>
        internal virtual void localBox(out Vector3 center, out Vector3 half) { center = Vector3.zero; half = Vector3.zero; }

        internal void updateBounds() {
            localBox(out Vector3 c, out Vector3 h);
            // one walk up the hierarchy gives the world centre, rotation and scale
            var t = transform;
            Vector3 s = t.localScale;
            Quaternion r = t.localRotation;
            Vector3 p = t.localPosition + r * Vector3.Scale(s, c);
            for (var up = t.parent; up != null; up = up.parent) {
                p = up.localPosition + up.localRotation * Vector3.Scale(up.localScale, p);
                r = up.localRotation * r;
                s = Vector3.Scale(up.localScale, s);
            }
            oc = p;
            ox = r * Vector3.right; oy = r * Vector3.up; oz = r * Vector3.forward;
            oe = new Vector3(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y), Math.Abs(h.z * s.z));
            var e = new Vector3(Math.Abs(ox.x) * oe.x + Math.Abs(oy.x) * oe.y + Math.Abs(oz.x) * oe.z,
                                Math.Abs(ox.y) * oe.x + Math.Abs(oy.y) * oe.y + Math.Abs(oz.y) * oe.z,
                                Math.Abs(ox.z) * oe.x + Math.Abs(oy.z) * oe.y + Math.Abs(oz.z) * oe.z);
            wmin = oc - e;
            wmax = oc + e;
        }

        internal void shift(Vector3 d) { wmin += d; wmax += d; oc += d; }

        /// <summary>The point of the oriented box nearest to p.</summary>
        internal Vector3 closestPoint(Vector3 p) {
            Vector3 d = p - oc;
            return oc + ox * Math.Clamp(Vector3.Dot(d, ox), -oe.x, oe.x) + oy * Math.Clamp(Vector3.Dot(d, oy), -oe.y, oe.y)
                      + oz * Math.Clamp(Vector3.Dot(d, oz), -oe.z, oe.z);
        }

        void Awake() => PhysicsWorld.init();
        void OnEnable() => PhysicsWorld.colliders.Add(this);
        void OnDisable() => PhysicsWorld.colliders.Remove(this);
    }

    public class BoxCollider : Collider {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void localBox(out Vector3 c, out Vector3 half) { c = center; half = size * 0.5f; }
    }

    public class SphereCollider : Collider {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override void localBox(out Vector3 c, out Vector3 half) { c = center; half = new Vector3(radius, radius, radius); }
    }

    public class CapsuleCollider : Collider {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>The axis of the capsule's length: 0 X, 1 Y (default), 2 Z.</summary>
        public int direction { get; set; } = 1;
        internal override void localBox(out Vector3 c, out Vector3 half) {
            c = center;
            float r = radius, l = Math.Max(height * 0.5f, radius);
            half = direction == 0 ? new Vector3(l, r, r) : direction == 2 ? new Vector3(r, r, l) : new Vector3(r, l, r);
        }
    }

    public struct JointSpring {
        public float spring;
        public float damper;
    }

    public struct WheelHit {
        public Vector3 normal { get; set; }
    }

    public class WheelCollider : Collider {
        [NonSerialized] internal bool grounded;
        [NonSerialized] internal Vector3 hitNormal;
        [NonSerialized] internal float travel;   // how far the wheel hangs below its centre
        [NonSerialized] internal float spin;     // rolling angle in degrees

        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public JointSpring suspensionSpring { get; set; } = new JointSpring { spring = 35000f, damper = 4500f };
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        /// <summary>Degrees about the wheel's up axis; turns the pose only (wheels don't drive the body).</summary>
        public float steerAngle { get; set; }

        public bool isGrounded => grounded && isLive;

        public bool GetGroundHit(out WheelHit hit) {
            hit = new WheelHit { normal = isGrounded ? hitNormal : Vector3.zero };
            return isGrounded;
        }

        /// <summary>Where the wheel is: below its centre by the suspension's travel, steered and rolled.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat) {
            var t = transform;
            Quaternion r = t.rotation;
            pos = t.TransformPoint(center) - (r * Vector3.up) * travel;
            quat = r * Quaternion.Euler(0f, steerAngle, 0f) * Quaternion.Euler(spin, 0f, 0f);
        }

        internal override void localBox(out Vector3 c, out Vector3 half) { c = center; half = new Vector3(radius, radius, radius); }
    }
}
