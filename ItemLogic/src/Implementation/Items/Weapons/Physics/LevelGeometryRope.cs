/*
 * On Awake, builds this object's Rope from its position to a configured local end point, turns off
 * collisions between every link and the connected body's collider, then hangs that body on the
 * rope's last link.
 */
using UnityEngine;
using PrefabCache;

namespace ItemLogic.Implementation.Items.Weapons.Physics
{
    public class LevelGeometryRope : MonoBehaviour
    {
        [SerializeField]
        protected Rigidbody CfgConnectedRigidbody;

        [SerializeField]
        protected Vector3 CfgRopeEndPosition;

        // Use this for initialization
        private void Awake()
        {

            Rope rope = this.gameObject.GetComponent<Rope>();
            // TransformPoint turns the end offset into world space: an offset of (0,-2,0) on an
            // unrotated, unscaled object at (5,10,0) gives (5,8,0).
            rope.Initialize(this.transform.position, this.transform.TransformPoint(this.CfgRopeEndPosition));

            // This must come after Initialize, because the links only exist once the rope is
            // built.
            foreach (RopeLink ropeLink in rope)
            {
                UnityEngine.Physics.IgnoreCollision(
                    ropeLink.GetComponent<Collider>(),
                    this.CfgConnectedRigidbody.GetComponent<Collider>()
                    );
            }

            rope.AttachRigidbody(this.CfgConnectedRigidbody);

        }

    }
}
