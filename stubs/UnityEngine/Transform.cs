// Stand-in for the Unity engine's Transform (own code, written from the game's calls).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation, scale and hierarchy. Stores local values; world values are computed on demand.</summary>
    public class Transform : Component, IEnumerable
    {
        #region Fields

        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        private Quaternion localRot = Quaternion.identity;

        internal Transform()
        {
        }

        #endregion

        #region Hierarchy

        /// <summary>Setting keeps the world position, rotation and (roughly) scale.</summary>
        public Transform parent
        {
            get => parentT;
            set => SetParent(value);
        }

        private void SetParent(Transform newParent)
        {
            if (IsNull(newParent))
            {
                newParent = null;
            }
            for (Transform t = newParent; t != null; t = t.parentT)
            {
                if (t == this)
                {
                    return;
                }
            }
            bool was = go.activeInHierarchy;
            Vector3 p = position;
            Quaternion r = rotation;
            Vector3 s = lossyScale;
            DetachFromParent();
            parentT = newParent;
            newParent?.children.Add(this);
            position = p;
            rotation = r;
            localScale = newParent == null ? s : Divide(s, newParent.lossyScale);
            Player.ActivationChanged(go, was);
        }

        internal void DetachFromParent()
        {
            parentT?.children.Remove(this);
            parentT = null;
        }

        /// <summary>
        /// Enumerates a copy of the child list, so children that are reparented inside a foreach
        /// are still all visited; Unity walks the live list by index, so reparenting during the
        /// loop skips some children.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        #endregion

        #region Local and world values

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value.Unit();
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value.Unit() : Quaternion.Inverse(parentT.rotation) * value;
        }

        /// <summary>World scale, ignoring rotation between the levels.</summary>
        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 right => rotation * Vector3.right;

        #endregion

        #region Conversions

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRot * Vector3.Scale(localScale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentT == null ? p : parentT.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRot) * (inParent - localPosition), localScale);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        private static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        #endregion

        #region Movement

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = localRot * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        #endregion
    }
}
