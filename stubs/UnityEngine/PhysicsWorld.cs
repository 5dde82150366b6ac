// Stand-in for the Unity engine's physics simulation step (own code, written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Moves the bodies, resolves overlaps and sends collision and trigger messages.</summary>
    internal static class PhysicsWorld
    {
        #region Members

        private const float ContactSlop = 0.01f;
        private static readonly HashSet<Pair> ignored = new HashSet<Pair>();
        private static HashSet<Pair> contacts = new HashSet<Pair>();
        private static HashSet<Pair> triggers = new HashSet<Pair>();

        /// <summary>An unordered pair of colliders.</summary>
        private readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider A;
            public readonly Collider B;

            public Pair(Collider a, Collider b)
            {
                A = a;
                B = b;
            }

            public bool Equals(Pair o) =>
                (ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B)) || (ReferenceEquals(A, o.B) && ReferenceEquals(B, o.A));

            public override bool Equals(object obj) => obj is Pair p && Equals(p);

            public override int GetHashCode() => A.GetHashCode() ^ B.GetHashCode();
        }

        #endregion

        #region Methods

        internal static void Reset()
        {
            ignored.Clear();
            contacts = new HashSet<Pair>();
            triggers = new HashSet<Pair>();
        }

        internal static void Ignore(Collider a, Collider b, bool ignore)
        {
            if (ignore)
            {
                ignored.Add(new Pair(a, b));
            }
            else
            {
                ignored.Remove(new Pair(a, b));
            }
        }

        /// <summary>Enabled colliders on active scene objects.</summary>
        internal static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Collider c in go.GetComponents<Collider>())
                    {
                        if (c.enabled)
                        {
                            list.Add(c);
                        }
                    }
                }
            }
            return list;
        }

        internal static void Step(float dt)
        {
            List<Collider> all = Colliders();
            Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in all)
            {
                owner[c] = c.attachedRigidbody;
            }
            Dictionary<Rigidbody, Vector3> before = new Dictionary<Rigidbody, Vector3>();
            foreach (GameObject go in GameObject.SceneObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
                    {
                        if (!rb.isKinematic)
                        {
                            before[rb] = Move(rb, dt, all, owner);
                        }
                    }
                }
            }

            HashSet<Pair> touching = new HashSet<Pair>();
            List<Collision[]> enters = new List<Collision[]>();
            foreach (Rigidbody rb in before.Keys)
            {
                foreach (Collider c in all)
                {
                    if (owner[c] != rb || c.isTrigger)
                    {
                        continue;
                    }
                    foreach (Collider o in all)
                    {
                        Pair p = new Pair(c, o);
                        // Only OnCollisionEnter is produced, for pairs that have newly come within
                        // ContactSlop of each other; unlike Unity, this stub never sends
                        // OnCollisionStay or OnCollisionExit.
                        if (Solid(c, o, owner) && Gap(c.bounds, o.bounds, out _) <= ContactSlop &&
                            touching.Add(p) && !contacts.Contains(p))
                        {
                            enters.Add(MakeCollisions(c, o, owner, before));
                        }
                    }
                }
            }
            contacts = touching;

            HashSet<Pair> overlapping = new HashSet<Pair>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i];
                    Collider b = all[j];
                    if ((a.isTrigger || b.isTrigger) && !ReferenceEquals(owner[a], owner[b]) &&
                        !ignored.Contains(new Pair(a, b)) && a.bounds.Intersects(b.bounds))
                    {
                        overlapping.Add(new Pair(a, b));
                    }
                }
            }
            HashSet<Pair> previous = triggers;
            triggers = overlapping;

            foreach (Collision[] pair in enters)
            {
                Send(pair[1].collider, "OnCollisionEnter", pair[0]);
                Send(pair[0].collider, "OnCollisionEnter", pair[1]);
            }
            foreach (Pair p in overlapping)
            {
                SendTrigger(p, previous.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach (Pair p in previous)
            {
                if (!overlapping.Contains(p) && p.A.Live && p.B.Live)
                {
                    SendTrigger(p, "OnTriggerExit");
                }
            }
        }

        /// <summary>Integrates one body and pushes it out of solid colliders; returns its velocity before the push.</summary>
        private static Vector3 Move(Rigidbody rb, float dt, List<Collider> all, Dictionary<Collider, Rigidbody> owner)
        {
            Vector3 v = rb.velocity;
            if (rb.useGravity)
            {
                v += Physics.gravity * dt;
            }
            v *= 1 / (1 + rb.drag * dt);
            // Angular velocity is only damped here and never turns the transform, whereas Unity
            // rotates the body by it each step.
            rb.angularVelocity *= 1 / (1 + rb.angularDrag * dt);
            Vector3 moved = v;
            rb.transform.position += v * dt;
            foreach (Collider c in all)
            {
                if (owner[c] != rb || c.isTrigger)
                {
                    continue;
                }
                foreach (Collider o in all)
                {
                    if (!Solid(c, o, owner))
                    {
                        continue;
                    }
                    // Contacts come from the world axis-aligned bounds of both colliders, not from
                    // their true shapes as in Unity, so rotated or round colliders touch as boxes.
                    float gap = Gap(c.bounds, o.bounds, out Vector3 n);
                    if (gap < 0)
                    {
                        rb.transform.position += n * -gap;
                        float into = Vector3.Dot(v, n);
                        if (into < 0)
                        {
                            v -= n * into;
                        }
                    }
                }
            }
            rb.velocity = v;
            return moved;
        }

        private static bool Solid(Collider c, Collider o, Dictionary<Collider, Rigidbody> owner) =>
            !o.isTrigger && !ReferenceEquals(owner[o], owner[c]) && !ignored.Contains(new Pair(c, o));

        /// <summary>
        /// Signed distance between two boxes along the axis that separates them most cheaply
        /// (negative = penetration depth); n is that axis, pointing from b toward a.
        /// </summary>
        private static float Gap(Bounds a, Bounds b, out Vector3 n)
        {
            float best = float.PositiveInfinity;
            n = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                float up = b.max[i] - a.min[i];
                float down = a.max[i] - b.min[i];
                if (Math.Min(up, down) < best)
                {
                    best = Math.Min(up, down);
                    n = Vector3.zero;
                    n[i] = up <= down ? 1 : -1;
                }
            }
            return -best;
        }

        /// <summary>The Collision seen by c (about o) and the one seen by o (about c).</summary>
        private static Collision[] MakeCollisions(Collider c, Collider o, Dictionary<Collider, Rigidbody> owner,
            Dictionary<Rigidbody, Vector3> before)
        {
            Gap(c.bounds, o.bounds, out Vector3 n);
            Vector3 point = o.bounds.ClosestPoint(c.bounds.center);
            Vector3 vc = Velocity(owner[c], before);
            Vector3 vo = Velocity(owner[o], before);
            return new[]
            {
                new Collision
                {
                    collider = o, rigidbody = owner[o], relativeVelocity = vc - vo,
                    contacts = new[] { new ContactPoint { point = point, normal = n } }
                },
                new Collision
                {
                    collider = c, rigidbody = owner[c], relativeVelocity = vo - vc,
                    contacts = new[] { new ContactPoint { point = point, normal = -n } }
                }
            };
        }

        private static Vector3 Velocity(Rigidbody rb, Dictionary<Rigidbody, Vector3> before) =>
            rb == null ? Vector3.zero : before.TryGetValue(rb, out Vector3 v) ? v : rb.velocity;

        private static void SendTrigger(Pair p, string method)
        {
            Send(p.A, method, p.B);
            Send(p.B, method, p.A);
        }

        /// <summary>Sends to the collider's object and to its body's object if that is another one.</summary>
        private static void Send(Collider self, string method, object arg)
        {
            self.gameObject.SendPhysicsMessage(method, arg);
            Rigidbody rb = self.attachedRigidbody;
            if (rb && rb.gameObject != self.gameObject)
            {
                rb.gameObject.SendPhysicsMessage(method, arg);
            }
        }

        #endregion
    }
}
