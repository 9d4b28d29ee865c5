// Stand-in for Unity's physics engine: the step that runs after each FixedUpdate pass (on
// StandIn.Engine.PhysicsStep). It moves the live rigidbodies (forces, gravity, drag), holds them
// up on the ground plane at y = 0 and on their wheels, pushes them out of solid colliders (oriented
// boxes around their shapes, along the axis of least overlap), raises OnCollisionEnter when a pair
// starts touching and OnTriggerEnter/Stay/Exit as trigger boxes start, keep or stop overlapping.
// A body that stands on its wheels is turned square to the ground (the suspension's work), and one
// that rests on something without wheels slows by friction.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace StandIn {
    public static class PhysicsWorld {
        /// <summary>The start/tests may turn the ground plane at y = 0 off (it is on by default).</summary>
        public static bool Ground = true;

        /// <summary>The start sets the project's layer collision matrix with this (Unity's Physics.IgnoreLayerCollision).</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
            if ((uint)layer1 >= 32 || (uint)layer2 >= 32) return;
            if (ignore) { layerIgnore[layer1] |= 1 << layer2; layerIgnore[layer2] |= 1 << layer1; }
            else { layerIgnore[layer1] &= ~(1 << layer2); layerIgnore[layer2] &= ~(1 << layer1); }
        }

        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly int[] layerIgnore = new int[32];
        static readonly List<Rigidbody> stepBodies = new List<Rigidbody>();
        static readonly List<Collider> stepColliders = new List<Collider>(), shapes = new List<Collider>(), bodyColliders = new List<Collider>();
        static readonly List<WheelCollider> stepWheels = new List<WheelCollider>();
        static HashSet<Pair> touching = new HashSet<Pair>(), lastTouching = new HashSet<Pair>();
        static HashSet<Pair> overlapping = new HashSet<Pair>(), lastOverlapping = new HashSet<Pair>();
        static readonly List<Contact> started = new List<Contact>();
        static readonly List<(Joint, float)> brokenJoints = new List<(Joint, float)>();
        static readonly List<Pair> enters = new List<Pair>(), stays = new List<Pair>(), exits = new List<Pair>();
        static readonly Comparison<Rigidbody> byDepth = (a, b) => a.depth.CompareTo(b.depth);
        static bool hooked;
        static int ground = -2;

        const float Skin = 0.01f;            // boxes this close count as touching
        static readonly Vector3 skin3 = new Vector3(Skin, Skin, Skin);
        const float MaxAngularSpeed = 7f;    // Unity's default maxAngularVelocity, rad/s
        const float LevelRate = 360f;        // degrees a second that grounded wheels turn a body upright

        readonly struct Pair : IEquatable<Pair> {
            public readonly Collider a, b;
            public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
            public override bool Equals(object obj) => obj is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }

        struct Contact {
            public Collider a, b;            // a is on the body that was moved
            public Vector3 point, relative, impulse;
        }

        internal static int groundLayer {
            get {
                if (ground == -2) ground = Math.Max(0, LayerMask.NameToLayer("WorldStaticColliders"));
                return ground;
            }
        }

        internal static void init() {
            if (hooked) return;
            hooked = true;
            Engine.PhysicsStep += step;
            Engine.Resetting += reset;
        }

        static void reset() {
            bodies.Clear(); colliders.Clear();
            stepBodies.Clear(); stepColliders.Clear(); shapes.Clear(); bodyColliders.Clear(); stepWheels.Clear();
            foreach (var l in grid.Values) l.Clear();
            grid.Clear(); usedCells.Clear(); big.Clear(); found.Clear();
            touching.Clear(); lastTouching.Clear(); overlapping.Clear(); lastOverlapping.Clear();
            started.Clear(); enters.Clear(); stays.Clear(); exits.Clear(); brokenJoints.Clear();
            Array.Clear(layerIgnore);
            Ground = true;
            Physics.gravity = Physics.defaultGravity;
        }

        internal static Rigidbody findBody(Collider c) {
            for (var t = c.transform; t != null; t = t.parent) {
                var list = t.gameObject.components;
                for (int i = 0; i < list.Count; i++)
                    if (list[i] is Rigidbody rb && !rb.destroyed) return rb;
            }
            return null;
        }

        static bool ignored(Collider a, Collider b) {
            if (a.ignored != null && a.ignored.Contains(b)) return true;
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return (uint)la < 32 && (uint)lb < 32 && (layerIgnore[la] & (1 << lb)) != 0;
        }

        // ---- the step ----

        static void step() {
            float dt = Time.fixedDeltaTime;
            stepBodies.Clear(); stepBodies.AddRange(bodies);
            stepColliders.Clear(); stepColliders.AddRange(colliders);

            foreach (var b in stepBodies) {
                b.prePos = b.transform.position; b.preRot = b.transform.rotation;
                b.depth = 0;
                for (var t = b.transform.parent; t != null; t = t.parent) b.depth++;
                b.held = isHeld(b);
            }
            stepBodies.Sort(byDepth);
            foreach (var b in stepBodies) integrate(b, dt);
            gatherColliders();
            started.Clear();
            foreach (var b in stepBodies) {
                if (b.isKinematic || b.held) continue;
                b.resting = false;
                support(b, dt);
                sweep(b);
                pushOut(b, dt);
                friction(b, dt);
            }
            foreach (var w in stepWheels) probeWheel(w, dt);

            raiseCollisions();
            (touching, lastTouching) = (lastTouching, touching);
            touching.Clear();
            triggers();
        }

        static bool isHeld(Rigidbody b) {
            var list = b.gameObject.components;
            for (int i = 0; i < list.Count; i++)
                if (list[i] is FixedJoint j && !j.destroyed && !j.broken && j.connectedBody == null) return true;
            return false;
        }

        static void integrate(Rigidbody b, float dt) {
            Vector3 pos = b.movePos ?? b.prePos;
            Quaternion rot = b.moveRot ?? b.preRot;
            bool moved = b.movePos.HasValue || b.moveRot.HasValue;
            b.movePos = null; b.moveRot = null;
            if (b.isKinematic || b.held) {
                b.dv = b.dw = Vector3.zero;
                if (b.held) b.vel = b.angVel = Vector3.zero;
                b.motion = moved && dt > 0 ? (pos - b.prePos) / dt : Vector3.zero;
                if (moved) { b.transform.position = pos; b.transform.rotation = rot; }
                return;
            }
            Vector3 v = b.vel + b.dv, w = b.angVel + b.dw;
            b.dv = b.dw = Vector3.zero;
            if (b.useGravity) v += Physics.gravity * dt;
            v *= 1f / (1f + b.drag * dt);
            w *= 1f / (1f + b.angularDrag * dt);
            if (w.sqrMagnitude > MaxAngularSpeed * MaxAngularSpeed) w = w.normalized * MaxAngularSpeed;
            b.vel = v; b.angVel = w;

            Vector3 com = pos + rot * b.centerOfMass + v * dt;
            float angle = w.magnitude * dt;
            if (angle > 1e-7f) rot = normalize(Quaternion.AngleAxis(angle * Mathf.Rad2Deg, w) * rot);
            b.transform.position = com - rot * b.centerOfMass;
            b.transform.rotation = rot;
        }

        static Quaternion normalize(Quaternion q) {
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n > 1e-9f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : Quaternion.identity;
        }

        static void gatherColliders() {
            foreach (var b in stepBodies) { b.ownColliders.Clear(); b.wheels.Clear(); }
            shapes.Clear(); bodyColliders.Clear(); stepWheels.Clear();
            foreach (var c in stepColliders) {
                c.bodyIndex = -1;
                c.body = findBody(c);
                c.updateBounds();
                if (c is WheelCollider w) {
                    stepWheels.Add(w);
                    if (c.body != null) c.body.wheels.Add(w);
                    continue;
                }
                shapes.Add(c);
                if (c.body != null) {
                    c.bodyIndex = bodyColliders.Count;
                    bodyColliders.Add(c);
                    c.body.ownColliders.Add(c);
                }
            }
            buildGrid();
        }

        // ---- a grid over x and z, so that each test looks only at the colliders near it ----

        const float Cell = 16f;
        const int MaxCells = 64;
        static readonly Dictionary<long, List<Collider>> grid = new Dictionary<long, List<Collider>>();
        static readonly List<List<Collider>> usedCells = new List<List<Collider>>();
        static readonly List<Collider> big = new List<Collider>(), found = new List<Collider>();
        static int stamp;

        static void cells(Vector3 lo, Vector3 hi, out int x0, out int z0, out int x1, out int z1) {
            x0 = cell(lo.x); z0 = cell(lo.z); x1 = cell(hi.x); z1 = cell(hi.z);
        }
        static int cell(float v) => (int)Math.Clamp(Math.Floor(v / Cell), -1e6, 1e6);
        static long key(int x, int z) => ((long)x << 32) ^ (uint)z;
        static bool wide(int x0, int z0, int x1, int z1) => (long)(x1 - x0 + 1) * (z1 - z0 + 1) > MaxCells;

        static void buildGrid() {
            foreach (var list in usedCells) list.Clear();
            usedCells.Clear(); big.Clear();
            foreach (var c in shapes) {
                cells(c.wmin, c.wmax, out int x0, out int z0, out int x1, out int z1);
                if (wide(x0, z0, x1, z1)) { big.Add(c); continue; }
                for (int x = x0; x <= x1; x++)
                    for (int z = z0; z <= z1; z++) {
                        if (!grid.TryGetValue(key(x, z), out var list)) grid[key(x, z)] = list = new List<Collider>();
                        if (list.Count == 0) usedCells.Add(list);
                        list.Add(c);
                    }
            }
        }

        /// <summary>The colliders (wheels aside) whose boxes may reach the box lo..hi, each once.</summary>
        static List<Collider> near(Vector3 lo, Vector3 hi) {
            found.Clear();
            cells(lo, hi, out int x0, out int z0, out int x1, out int z1);
            if (wide(x0, z0, x1, z1)) { found.AddRange(shapes); return found; }
            stamp++;
            for (int x = x0; x <= x1; x++)
                for (int z = z0; z <= z1; z++) {
                    if (!grid.TryGetValue(key(x, z), out var list)) continue;
                    foreach (var c in list) if (c.stamp != stamp) { c.stamp = stamp; found.Add(c); }
                }
            found.AddRange(big);
            return found;
        }

        static void move(Rigidbody b, Vector3 d) {
            b.transform.position += d;
            foreach (var c in b.ownColliders) c.shift(d);
        }

        // ---- ground and wheels ----

        /// <summary>The distance down from a wheel's centre to what it stands on, within its reach.</summary>
        static bool probe(WheelCollider w, Vector3 origin, out float distance, out Vector3 normal) {
            float reach = w.radius + w.suspensionDistance;
            distance = reach;
            normal = Vector3.up;
            bool hit = false;
            if (Ground && origin.y <= reach) { distance = origin.y; hit = true; }
            foreach (var c in near(new Vector3(origin.x, 0, origin.z), new Vector3(origin.x, 0, origin.z))) {
                if (!c.solid || c.body != null && c.body == w.body) continue;
                if (origin.x < c.wmin.x || origin.x > c.wmax.x || origin.z < c.wmin.z || origin.z > c.wmax.z) continue;
                if (origin.y < c.wmin.y || origin.y - c.wmax.y > distance || ignored(w, c)) continue;
                if (rayObb(origin, Vector3.down, c, distance, out float d, out Vector3 n)) { distance = d; normal = n; hit = true; }
            }
            return hit;
        }

        static bool upright(Transform t) => Vector3.Dot(t.rotation * Vector3.up, Vector3.up) > 0.5f;

        /// <summary>Holds a body up on its wheels and on the ground plane; grounded wheels turn it upright.</summary>
        static void support(Rigidbody b, float dt) {
            float lift = 0;
            if (b.wheels.Count > 0 && upright(b.transform)) {
                Vector3 normals = Vector3.zero;
                foreach (var w in b.wheels)
                    if (probe(w, w.transform.TransformPoint(w.center), out _, out Vector3 n)) normals += n;
                if (normals != Vector3.zero) {
                    level(b, normals.normalized, dt);
                    foreach (var w in b.wheels)
                        if (probe(w, w.transform.TransformPoint(w.center), out float d, out _)) lift = Math.Max(lift, w.radius - d);
                }
            }
            if (Ground)
                foreach (var c in b.ownColliders) {
                    if (!c.solid) continue;
                    lift = Math.Max(lift, -c.wmin.y);
                    if (c.wmin.y < Skin) b.resting = true;
                }
            if (lift > 0) {
                move(b, new Vector3(0, lift, 0));
                if (b.vel.y < 0) b.vel.y = 0;
            }
        }

        /// <summary>A body resting on something without wheels slows down by sliding friction (Unity's default 0.6).</summary>
        static void friction(Rigidbody b, float dt) {
            if (!b.resting || b.wheels.Count > 0) return;
            var flat = new Vector3(b.vel.x, 0, b.vel.z);
            float speed = flat.magnitude, slow = 0.6f * Physics.gravity.magnitude * dt;
            b.vel -= speed > slow ? flat * (slow / speed) : flat;
            b.angVel *= 1f / (1f + 4f * dt);
        }

        /// <summary>Turns a body standing on its wheels to the ground's normal and keeps it from tipping.</summary>
        static void level(Rigidbody b, Vector3 normal, float dt) {
            b.angVel = normal * Vector3.Dot(b.angVel, normal);
            Quaternion rot = b.transform.rotation;
            Vector3 up = rot * Vector3.up;
            if (up.x == normal.x && up.y == normal.y && up.z == normal.z) return;
            float angle = Vector3.Angle(up, normal);
            Vector3 axis = Vector3.Cross(up, normal);
            if (axis.sqrMagnitude < 1e-12f) return;
            Quaternion q = Quaternion.AngleAxis(Math.Min(angle, LevelRate * dt), axis);
            Vector3 heading = Vector3.ProjectOnPlane(rot * Vector3.forward, normal);
            // the last bit of the way, the body is set exactly square to the ground on its heading
            if (angle <= LevelRate * dt && heading.sqrMagnitude > 1e-8f) q = Quaternion.LookRotation(heading, normal) * Quaternion.Inverse(rot);
            Vector3 com = b.worldCenterOfMass;
            b.transform.position = com + q * (b.transform.position - com);
            b.transform.rotation = normalize(q * rot);
            foreach (var c in b.ownColliders) c.updateBounds();
        }

        static void probeWheel(WheelCollider w, float dt) {
            var t = w.transform;
            Vector3 origin = t.TransformPoint(w.center);
            float d = 0;
            Vector3 normal = Vector3.up;
            w.grounded = upright(t) && probe(w, origin, out d, out normal);
            if (!w.grounded) { w.travel = w.suspensionDistance; return; }
            w.travel = Math.Clamp(d - w.radius, 0, w.suspensionDistance);
            w.hitNormal = normal;
            var b = w.body;
            if (b == null || w.radius <= 0) return;
            Vector3 at = b.vel + Vector3.Cross(b.angVel, origin - b.worldCenterOfMass);
            Vector3 forward = t.rotation * Quaternion.Euler(0, w.steerAngle, 0) * Vector3.forward;
            w.spin = Mathf.Repeat(w.spin + Vector3.Dot(at, forward) / w.radius * Mathf.Rad2Deg * dt, 360f);
        }

        // ---- solid contacts ----

        static bool collides(Collider c, Collider o, Rigidbody b) {
            if (ReferenceEquals(c, o) || o.body == b && b != null || ignored(c, o)) return false;
            var ob = o.body;
            if (b != null && ob != null && (ancestor(b.transform, ob.transform) || ancestor(ob.transform, b.transform))) return false;
            return true;
        }

        static bool ancestor(Transform a, Transform of) {
            for (var t = of.parent; t != null; t = t.parent) if (ReferenceEquals(t, a)) return true;
            return false;
        }

        /// <summary>
        /// Keeps a fast body from passing through a solid in one step: its boxes are tried at points
        /// along the way, each less than their smallest half size apart, and the body is put back at
        /// the first point where one overlaps, for pushOut to part them and take the speed away.
        /// </summary>
        static void sweep(Rigidbody b) {
            Vector3 d = b.transform.position - b.prePos;
            float length = d.magnitude;
            if (length < 1e-4f) return;
            float first = 1f;
            foreach (var c in b.ownColliders) {
                if (!c.solid) continue;
                float step = Math.Max(0.05f, Math.Min(c.oe.x, Math.Min(c.oe.y, c.oe.z)));
                int steps = (int)Math.Ceiling(length / step);
                if (steps < 2) continue;
                Vector3 lo = new Vector3(Math.Min(c.wmin.x, c.wmin.x - d.x), Math.Min(c.wmin.y, c.wmin.y - d.y), Math.Min(c.wmin.z, c.wmin.z - d.z));
                Vector3 hi = new Vector3(Math.Max(c.wmax.x, c.wmax.x - d.x), Math.Max(c.wmax.y, c.wmax.y - d.y), Math.Max(c.wmax.z, c.wmax.z - d.z));
                foreach (var o in near(lo, hi)) {
                    if (!o.solid || lo.x > o.wmax.x || hi.x < o.wmin.x || lo.y > o.wmax.y || hi.y < o.wmin.y || lo.z > o.wmax.z || hi.z < o.wmin.z) continue;
                    if (!collides(c, o, b) || sat(c, -d, o, out _) > -Skin) continue;  // touched already: pushOut's
                    for (int k = 1; k < steps; k++) {
                        float at = (float)k / steps;
                        if (at >= first) break;
                        if (sat(c, d * (at - 1f), o, out _) > 0) { first = at; break; }
                    }
                }
            }
            if (first < 1f) move(b, d * (first - 1f));
        }

        static void pushOut(Rigidbody b, float dt) {
            foreach (var c in b.ownColliders) {
                if (!c.solid) continue;
                foreach (var o in near(c.wmin - skin3, c.wmax + skin3)) {
                    if (!o.solid || c.wmin.x > o.wmax.x + Skin || c.wmax.x < o.wmin.x - Skin || c.wmin.y > o.wmax.y + Skin ||
                        c.wmax.y < o.wmin.y - Skin || c.wmin.z > o.wmax.z + Skin || c.wmax.z < o.wmin.z - Skin) continue;
                    if (!collides(c, o, b)) continue;
                    float depth = sat(c, Vector3.zero, o, out Vector3 n);
                    var pair = new Pair(c, o);
                    bool was = lastTouching.Contains(pair);
                    // a contact starts when they meet, and lasts while they stay within Skin
                    if (depth < -Skin || depth <= 0 && !was) continue;
                    var ob = o.body;
                    var contact = new Contact { a = c, b = o, point = o.closestPoint(c.oc), relative = velocityOf(ob) - b.vel };
                    if (depth > 0) contact.impulse = resolve(b, o, n, depth, contact.point, dt);
                    if (n.y > 0.7f) b.resting = true;
                    if (touching.Add(pair) && !was) started.Add(contact);
                }
            }
        }

        /// <summary>Parts the pair along n (from o towards the body) and takes away the speed into each other.</summary>
        static Vector3 resolve(Rigidbody b, Collider o, Vector3 n, float depth, Vector3 point, float dt) {
            var ob = o.body;
            bool dynamic = ob != null && !ob.isKinematic && !ob.held;
            float vn = Vector3.Dot(b.vel - velocityOf(ob), n);
            if (ob != null && !ob.isKinematic && ob.held && vn < 0) dynamic = breakJoints(ob, -vn * b.mass / dt, point);

            float share = dynamic ? ob.mass / (b.mass + ob.mass) : 1f;
            move(b, n * (depth * share));
            if (dynamic && share < 1f) move(ob, -n * (depth * (1f - share)));
            if (vn >= 0) return Vector3.zero;
            float j = dynamic ? -vn * b.mass * ob.mass / (b.mass + ob.mass) : -vn * b.mass;
            b.vel += n * (j / b.mass);
            if (dynamic) ob.vel -= n * (j / ob.mass);
            return n * j;
        }

        /// <summary>How a body moves: a kinematic one as MovePosition moved it this step, a held one not at all.</summary>
        static Vector3 velocityOf(Rigidbody b) => b == null || b.held ? Vector3.zero : b.isKinematic ? b.motion : b.vel;

        /// <summary>
        /// How deep a's oriented box (moved by shiftA) goes into b's along the axis where they overlap
        /// least (negative: the gap between them), and that axis, pointing from b towards a.
        /// </summary>
        static float sat(Collider a, Vector3 shiftA, Collider b, out Vector3 normal) {
            Vector3 t = a.oc + shiftA - b.oc;
            float best = float.PositiveInfinity;
            normal = Vector3.up;
            for (int i = 0; i < 3; i++) if (!axis(axisOf(a, i), a, b, t, false, ref best, ref normal)) return best;
            for (int i = 0; i < 3; i++) if (!axis(axisOf(b, i), a, b, t, false, ref best, ref normal)) return best;
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    if (!axis(Vector3.Cross(axisOf(a, i), axisOf(b, j)), a, b, t, true, ref best, ref normal)) return best;
            return best;
        }

        static Vector3 axisOf(Collider c, int i) => i == 0 ? c.ox : i == 1 ? c.oy : c.oz;

        static bool axis(Vector3 l, Collider a, Collider b, Vector3 t, bool edge, ref float best, ref Vector3 normal) {
            float lengthSq = l.sqrMagnitude;
            if (lengthSq < 1e-6f) return true;
            l /= (float)Math.Sqrt(lengthSq);
            float ra = Math.Abs(Vector3.Dot(a.ox, l)) * a.oe.x + Math.Abs(Vector3.Dot(a.oy, l)) * a.oe.y + Math.Abs(Vector3.Dot(a.oz, l)) * a.oe.z;
            float rb = Math.Abs(Vector3.Dot(b.ox, l)) * b.oe.x + Math.Abs(Vector3.Dot(b.oy, l)) * b.oe.y + Math.Abs(Vector3.Dot(b.oz, l)) * b.oe.z;
            float dist = Vector3.Dot(t, l);
            float overlap = ra + rb - Math.Abs(dist);
            // faces are preferred to edges when they part the boxes about as well
            if (overlap < best - (edge ? 1e-3f : 0f)) { best = overlap; normal = dist >= 0 ? l : -l; }
            return overlap >= -Skin;
        }

        /// <summary>Breaks the world joints of a held body pushed harder than they bear; true if it is free now.</summary>
        static bool breakJoints(Rigidbody held, float force, Vector3 point) {
            float torque = force * (point - held.worldCenterOfMass).magnitude;
            bool free = true;
            foreach (var component in held.gameObject.components.ToArray()) {
                if (!(component is FixedJoint j) || j.destroyed || j.broken || j.connectedBody != null) continue;
                if (force > j.breakForce || torque > j.breakTorque) {
                    j.broken = true;
                    brokenJoints.Add((j, force));
                } else free = false;
            }
            held.held = !free;
            return free;
        }

        static void raiseCollisions() {
            foreach (var (joint, force) in brokenJoints) {
                if (!joint.destroyed) sendAll(joint.gameObject, "OnJointBreak", force);
                UnityEngine.Object.Destroy(joint);
            }
            brokenJoints.Clear();
            foreach (var ct in started) {
                if (!ct.a.isLive || !ct.b.isLive) continue;
                deliver(ct.a, "OnCollisionEnter", new Collision(ct.b, ct.relative, ct.impulse, new[] { new ContactPoint(ct.point, ct.a) }));
                if (!ct.a.isLive || !ct.b.isLive) continue;
                deliver(ct.b, "OnCollisionEnter", new Collision(ct.a, -ct.relative, ct.impulse, new[] { new ContactPoint(ct.point, ct.b) }));
            }
            started.Clear();
        }

        // ---- triggers ----

        static void triggers() {
            buildGrid();   // bodies moved since the grid was made
            overlapping.Clear(); enters.Clear(); stays.Clear(); exits.Clear();
            for (int i = 0; i < bodyColliders.Count; i++) {
                var a = bodyColliders[i];
                foreach (var o in near(a.wmin, a.wmax)) {
                    if (!a.isTrigger && !o.isTrigger || ReferenceEquals(a, o)) continue;
                    if (o.body != null && (o.body == a.body || o.bodyIndex < i)) continue;
                    if (a.wmin.x > o.wmax.x || a.wmax.x < o.wmin.x || a.wmin.y > o.wmax.y || a.wmax.y < o.wmin.y ||
                        a.wmin.z > o.wmax.z || a.wmax.z < o.wmin.z || ignored(a, o) || sat(a, Vector3.zero, o, out _) < 0) continue;
                    var pair = new Pair(a, o);
                    if (!overlapping.Add(pair)) continue;
                    (lastOverlapping.Contains(pair) ? stays : enters).Add(pair);
                }
            }
            foreach (var pair in lastOverlapping) if (!overlapping.Contains(pair)) exits.Add(pair);
            (overlapping, lastOverlapping) = (lastOverlapping, overlapping);
            raise(enters, "OnTriggerEnter");
            raise(stays, "OnTriggerStay");
            raise(exits, "OnTriggerExit");
        }

        static void raise(List<Pair> pairs, string message) {
            foreach (var p in pairs) {
                // a collider that was disabled or whose object went inactive takes part in nothing
                if (!p.a.isLive || !p.b.isLive) { lastOverlapping.Remove(p); continue; }
                deliver(p.a, message, p.b);
                if (p.a.isLive && p.b.isLive) deliver(p.b, message, p.a);
            }
        }

        // ---- messages ----

        /// <summary>Sends a physics message to the collider's object and to its rigidbody's object.</summary>
        static void deliver(Collider self, string message, object arg) {
            var go = self.gameObject;
            sendAll(go, message, arg);
            var rb = self.body;
            if (rb != null && !rb.destroyed && !ReferenceEquals(rb.gameObject, go)) sendAll(rb.gameObject, message, arg);
        }

        /// <summary>Calls the message on every script of the object (disabled ones too, as Unity does).</summary>
        static void sendAll(GameObject go, string message, object arg) {
            var list = go.components;
            bool any = false;
            for (int i = 0; i < list.Count && !any; i++)
                any = list[i] is MonoBehaviour && Engine.findMethod(list[i].GetType(), message) != null;
            if (!any) return;
            foreach (var c in list.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Engine.SendMessage(c, message, arg);
        }

        // ---- queries ----

        /// <summary>Where a ray from outside a collider's oriented box first enters it, and the face's normal.</summary>
        internal static bool rayObb(Vector3 o, Vector3 d, Collider c, float maxDistance, out float t, out Vector3 normal) {
            Vector3 p = o - c.oc;
            var lo = new Vector3(Vector3.Dot(p, c.ox), Vector3.Dot(p, c.oy), Vector3.Dot(p, c.oz));
            var ld = new Vector3(Vector3.Dot(d, c.ox), Vector3.Dot(d, c.oy), Vector3.Dot(d, c.oz));
            if (!rayBox(lo, ld, -c.oe, c.oe, maxDistance, out t, out Vector3 n)) { normal = Vector3.zero; return false; }
            normal = c.ox * n.x + c.oy * n.y + c.oz * n.z;
            return true;
        }

        /// <summary>Where a ray from outside a box first enters it, within maxDistance, and the face's normal.</summary>
        internal static bool rayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, float maxDistance, out float t, out Vector3 normal) {
            t = 0; normal = Vector3.zero;
            if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y && o.z >= min.z && o.z <= max.z) return false;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++) {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-12f) {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter) { enter = t1; axis = i; }
                if (t2 < exit) exit = t2;
                if (enter > exit) return false;
            }
            if (axis < 0 || enter < 0 || enter > maxDistance) return false;
            t = enter;
            float s = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0 ? -1 : 1;
            normal = axis == 0 ? new Vector3(s, 0, 0) : axis == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);
            return true;
        }
    }
}
