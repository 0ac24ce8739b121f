// Stand-in for the Unity engine's physics: bodies move in fixed steps under gravity and force, and
// overlapping axis-aligned collider boxes send the trigger and collision messages. A dynamic body in
// a solid contact is pushed out along the shallowest axis.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public enum RigidbodyConstraints { None }

    public class Rigidbody : Component {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;
        [NonSerialized] internal Vector3 force, torque, moved;

        // A kinematic body takes no force.
        public void AddForce(Vector3 force) { if (!isKinematic) this.force += force; }
        public void AddTorque(Vector3 torque) { if (!isKinematic) this.torque += torque; }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
    }

    public abstract class Collider : Component {
        public bool enabled = true, isTrigger;
        public PhysicMaterial material;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal abstract Vector3 HalfSize { get; }
        internal abstract Vector3 Center { get; }
        internal Vector3 Min { get { return Center - HalfSize; } }
        internal Vector3 Max { get { return Center + HalfSize; } }
    }

    public class BoxCollider : Collider {
        public Vector3 center, size = Vector3.one;

        /// <summary>
        /// Box extents here ignore the object's rotation. Unity's box collider turns with its
        /// transform.
        /// </summary>
        internal override Vector3 Center { get { return transform.position + Vector3.Scale(transform.lossyScale, center); } }
        internal override Vector3 HalfSize {
            get { Vector3 s = Vector3.Scale(transform.lossyScale, size); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; }
        }
    }

    public class SphereCollider : Collider {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center { get { return transform.position + Vector3.Scale(transform.lossyScale, center); } }
        /// <summary>
        /// A sphere is tested here as the cube around it, so two spheres touch at their corners
        /// where Unity would find a gap.
        /// </summary>
        internal override Vector3 HalfSize {
            get { Vector3 s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); return new Vector3(r, r, r); }
        }
    }

    public class Collision {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public static class Physics {
        const float gravity = -9.81f;
        static double accumulated;
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Simulate(float deltaTime) {
            float step = Time.fixedDeltaTime;
            if (step <= 0 || Time.timeScale <= 0) return;
            accumulated = Math.Min(accumulated + deltaTime, 1 / 3.0);
            while (accumulated >= step - 1e-7) {
                accumulated -= step;
                Step(step);
            }
        }

        static void Step(float h) {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) {
                if (!rb.isKinematic) {
                    if (rb.useGravity) rb.velocity.y += gravity * h;
                    rb.velocity += rb.force / rb.mass * h;
                    // Torque is divided here by mass rather than by an inertia tensor, and no drag
                    // slows either velocity. In Unity, angular drag defaults to 0.05.
                    rb.angularVelocity += rb.torque / rb.mass * h;
                    rb.moved = rb.velocity * h;
                    rb.transform.position += rb.moved;
                    float spin = rb.angularVelocity.magnitude;
                    if (spin > 0) rb.transform.rotation = Quaternion.AngleAxis(spin * h * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
                }
                else rb.moved = Vector3.zero;
                rb.force = rb.torque = Vector3.zero;
            }
            Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            var current = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++) {
                for (int j = i + 1; j < colliders.Length; j++) {
                    Collider a = colliders[i], b = colliders[j];
                    if (!Live(a) || !Live(b) || !Overlap(a, b)) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb) continue;
                    bool isNew = !contacts.Contains((a, b));
                    current.Add((a, b));
                    // Only OnTriggerEnter is sent, on the first step of an overlap. Unity also
                    // sends OnTriggerStay while the overlap lasts and OnTriggerExit when it ends.
                    // This stub sends no exit message of any kind, for triggers or collisions.
                    if (a.isTrigger || b.isTrigger) {
                        if (!isNew) continue;
                        World.Send(a.gameObject, "OnTriggerEnter", b);
                        World.Send(b.gameObject, "OnTriggerEnter", a);
                        continue;
                    }
                    Separate(a, ra, b, rb);
                    // A pair with no dynamic body, such as two kinematic bodies, still gets
                    // collision messages here. By default Unity reports such a pair only when one
                    // collider is a trigger.
                    string message = isNew ? "OnCollisionEnter" : "OnCollisionStay";
                    World.Send(a.gameObject, message, new Collision { collider = b });
                    World.Send(b.gameObject, message, new Collision { collider = a });
                }
            }
            contacts = current;
        }

        static bool Live(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        static bool Overlap(Collider a, Collider b) {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            for (int k = 0; k < 3; k++)
                if (amax[k] <= bmin[k] || bmax[k] <= amin[k]) return false;
            return true;
        }

        // Pushes out along the shallowest of the axes on which the two were apart before this step,
        // back towards the side each came from.
        static void Separate(Collider a, Rigidbody ra, Collider b, Rigidbody rb) {
            bool moveA = ra != null && !ra.isKinematic, moveB = rb != null && !rb.isKinematic;
            if (!moveA && !moveB) return;
            Vector3 before = a.Center - (moveA ? ra.moved : Vector3.zero) - (b.Center - (moveB ? rb.moved : Vector3.zero));
            int axis = 0;
            float depth = float.MaxValue;
            for (int pass = 0; pass < 2 && depth == float.MaxValue; pass++) {
                for (int k = 0; k < 3; k++) {
                    float d = Math.Min(a.Max[k], b.Max[k]) - Math.Max(a.Min[k], b.Min[k]);
                    bool apart = Math.Abs(before[k]) >= a.HalfSize[k] + b.HalfSize[k];
                    if (d < depth && (apart || pass == 1)) { depth = d; axis = k; }
                }
            }
            float side = Math.Abs(before[axis]) > 1e-5f ? before[axis] : a.Center[axis] - b.Center[axis];
            float away = side >= 0 ? 1 : -1, share = moveA && moveB ? 0.5f : 1;
            if (moveA) Push(ra, axis, away * depth * share);
            if (moveB) Push(rb, axis, -away * depth * share);
        }

        static void Push(Rigidbody body, int axis, float distance) {
            Vector3 p = body.transform.position;
            p[axis] += distance;
            body.transform.position = p;
            if (body.velocity[axis] * distance < 0) body.velocity[axis] = 0;
        }

        internal static void Reset() {
            accumulated = 0;
            contacts.Clear();
        }
    }
}
