// Stand-in for the Unity engine's Camera (own code, written from the game's calls).
using System;

namespace UnityEngine
{
    /// <summary>A perspective camera over the fixed screen, placed by its transform.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;

        /// <summary>The enabled camera tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in (Camera[])FindObjectsOfType(typeof(Camera)))
                {
                    if (c.enabled && c.tag == "MainCamera")
                    {
                        return c;
                    }
                    first = first ?? (c.enabled ? c : null);
                }
                return first;
            }
        }

        /// <summary>The world point at screen (x, y) and depth z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
            float w = h * Screen.width / Screen.height;
            var local = new Vector3((2 * p.x / Screen.width - 1) * w, (2 * p.y / Screen.height - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, 0.3f));
            return new Ray(near, near - transform.position);
        }
    }
}
