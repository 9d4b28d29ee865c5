// Stand-in for Unity's Collision, ContactPoint and RaycastHit: what the physics step reports to
// OnCollisionEnter and what Physics.Raycast fills in.
namespace UnityEngine {
    public class Collision {
        internal Collision(Collider other, Vector3 relativeVelocity, Vector3 impulse, ContactPoint[] contacts) {
            collider = other;
            rigidbody = other.attachedRigidbody;
            this.relativeVelocity = relativeVelocity;
            this.impulse = impulse;
            this.contacts = contacts;
        }

        /// <summary>The collider hit.</summary>
        public Collider collider { get; }
        /// <summary>The rigidbody hit, null for a static collider.</summary>
        public Rigidbody rigidbody { get; }
        /// <summary>The object hit: the rigidbody's object when there is one, else the collider's.</summary>
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        /// <summary>The other side's velocity minus this side's, as they met.</summary>
        public Vector3 relativeVelocity { get; }
        /// <summary>The impulse applied to part the pair (mass times the velocity taken away).</summary>
        public Vector3 impulse { get; }
        public ContactPoint[] contacts { get; }
    }

    public struct ContactPoint {
        internal ContactPoint(Vector3 point, Collider thisCollider) { this.point = point; this.thisCollider = thisCollider; }
        public Vector3 point { get; }
        /// <summary>The collider of the side that receives the message.</summary>
        public Collider thisCollider { get; }
    }

    public struct RaycastHit {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }
}
