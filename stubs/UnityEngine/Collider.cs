// Stand-in for the Unity engine's colliders and Bounds (own code, written from the game's calls).
using System;

namespace UnityEngine
{
    /// <summary>An axis-aligned box.</summary>
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }

        public Vector3 size
        {
            get => extents * 2;
            set => extents = value * 0.5f;
        }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && b.min.x <= max.x && min.y <= b.max.y && b.min.y <= max.y &&
            min.z <= b.max.z && b.min.z <= max.z;

        /// <summary>
        /// Internal in this stub; Unity's Bounds.ClosestPoint is public.
        /// </summary>
        internal Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
    }

    /// <summary>A collider; the physics treats every collider as the axis-aligned box of its bounds.</summary>
    public abstract class Collider : Component
    {
        #region Properties

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>World box: position plus scaled center, scaled size; rotation ignored.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(LocalCenter, transform.lossyScale), LocalSize(s));
            }
        }

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        internal bool Live => this && enabled && gameObject.activeInHierarchy;

        #endregion

        #region Methods

        internal abstract Vector3 LocalCenter { get; }

        internal abstract Vector3 LocalSize(Vector3 absScale);

        #endregion
    }

    /// <summary>A box collider.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter => center;

        internal override Vector3 LocalSize(Vector3 absScale) => Vector3.Scale(size, absScale);
    }

    /// <summary>A sphere collider.</summary>
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 LocalCenter => center;

        internal override Vector3 LocalSize(Vector3 absScale) =>
            Vector3.one * (2 * radius * Math.Max(absScale.x, Math.Max(absScale.y, absScale.z)));
    }

    /// <summary>A capsule collider; direction 0, 1, 2 = X, Y, Z axis.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;

        internal override Vector3 LocalCenter => center;

        internal override Vector3 LocalSize(Vector3 absScale)
        {
            float r = 0;
            for (int i = 0; i < 3; i++)
            {
                if (i != direction)
                {
                    r = Math.Max(r, radius * absScale[i]);
                }
            }
            Vector3 size = Vector3.one * (2 * r);
            size[direction] = Math.Max(height * absScale[direction], 2 * r);
            return size;
        }
    }
}
