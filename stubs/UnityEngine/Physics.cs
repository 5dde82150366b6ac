// Stand-in for the Unity engine's Physics queries and hit/collision data (own code, written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>What a cast hit.</summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
        /// <summary>
        /// This is always the collider's Transform here, while Unity returns the attached
        /// Rigidbody's Transform when there is one.
        /// </summary>
        public Transform transform => collider ? collider.transform : null;
    }

    /// <summary>A contact of a collision.</summary>
    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    /// <summary>The argument of OnCollisionEnter: the other side, seen from the receiver.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// Both use the collider's object, while Unity's Collision.gameObject and transform give
        /// the Rigidbody's object when there is one.
        /// </summary>
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    /// <summary>Queries on the colliders' axis-aligned boxes.</summary>
    public static class Physics
    {
        private const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        #region Methods

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, Vector3.zero, direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers) =>
            Cast(ray.origin, Vector3.zero, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, Vector3.one * radius, direction, out hitInfo, maxDistance, layerMask);

        /// <summary>Sweeps the box around the segment point1..point2 grown by radius.</summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction,
            out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 half = (point2 - point1) * 0.5f;
            Vector3 grow = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z)) + Vector3.one * radius;
            return Cast(point1 + half, grow, direction, out hitInfo, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in PhysicsWorld.Colliders())
            {
                // Tests the distance to the collider's bounds box, not to its real shape as Unity
                // does.
                if (InMask(c, layerMask) && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) =>
            OverlapSphere(position, radius, layerMask).Length > 0;

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) =>
            PhysicsWorld.Ignore(collider1, collider2, ignore);

        private static bool InMask(Collider c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        /// <summary>A ray from origin against every box grown by grow; boxes it starts inside are skipped.</summary>
        private static bool Cast(Vector3 origin, Vector3 grow, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance, int layerMask)
        {
            // Hits are found on each collider's axis-aligned bounds, grown by grow on every axis,
            // rather than on the collider's real shape as in Unity, so the normal is always a box
            // face normal.
            hitInfo = default;
            if (direction.sqrMagnitude == 0)
            {
                return false;
            }
            Vector3 dir = direction.normalized;
            float best = maxDistance + 1e-4f; // a surface at maxDistance counts despite float rounding
            foreach (Collider c in PhysicsWorld.Colliders())
            {
                if (!InMask(c, layerMask))
                {
                    continue;
                }
                Bounds b = c.bounds;
                Vector3 min = b.min - grow;
                Vector3 max = b.max + grow;
                float enter = float.NegativeInfinity;
                float exit = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (dir[i] == 0)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i])
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / dir[i];
                    float t2 = (max[i] - origin[i]) / dir[i];
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        axis = i;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (axis < 0 || enter < 0 || enter > exit || enter > best)
                {
                    continue;
                }
                best = enter;
                Vector3 normal = Vector3.zero;
                normal[axis] = dir[axis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit
                {
                    collider = c,
                    distance = enter,
                    normal = normal,
                    point = b.ClosestPoint(origin + dir * enter)
                };
            }
            return hitInfo.collider;
        }

        #endregion
    }
}
