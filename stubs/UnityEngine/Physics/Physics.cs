// Stand-in for Unity's Physics: gravity, IgnoreCollision and the queries Raycast and OverlapSphere.
// Queries test the colliders' oriented world boxes (triggers included, wheels not) and the ground plane at
// y = 0, which counts as a collider on the WorldStaticColliders layer.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine {
    public static class Physics {
        internal const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1;
        internal static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);

        public static Vector3 gravity { get; set; } = defaultGravity;

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) {
            if (collider1 == null || collider2 == null || ReferenceEquals(collider1, collider2)) return;
            if (ignore) {
                (collider1.ignored ??= new HashSet<Collider>(ReferenceEqualityComparer.Instance)).Add(collider2);
                (collider2.ignored ??= new HashSet<Collider>(ReferenceEqualityComparer.Instance)).Add(collider1);
            } else {
                collider1.ignored?.Remove(collider2);
                collider2.ignored?.Remove(collider1);
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = maxDistance;
            Vector3 normal = Vector3.zero;
            bool found = false;
            if (PhysicsWorld.Ground && inMask(PhysicsWorld.groundLayer, layerMask) && origin.y >= 0 && dir.y < 0) {
                float t = origin.y / -dir.y;
                if (t <= best) { best = t; normal = Vector3.up; found = true; }
            }
            foreach (var c in PhysicsWorld.colliders) {
                if (c is WheelCollider || !inMask(c.gameObject.layer, layerMask)) continue;
                c.updateBounds();
                if (PhysicsWorld.rayObb(origin, dir, c, best, out float t, out Vector3 n)) {
                    best = t; normal = n; found = true;
                }
            }
            if (found) hitInfo = new RaycastHit { point = origin + dir * best, normal = normal, distance = best };
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) {
            var found = new List<Collider>();
            foreach (var c in PhysicsWorld.colliders) {
                if (c is WheelCollider || !inMask(c.gameObject.layer, layerMask)) continue;
                c.updateBounds();
                if ((c.closestPoint(position) - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        static bool inMask(int layer, int mask) => (uint)layer < 32 && (mask & (1 << layer)) != 0;
    }
}
