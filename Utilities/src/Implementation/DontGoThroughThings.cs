using UnityEngine;

namespace Utilities.Implementation
{
    /// <summary>
    /// Keeps a fast rigidbody from passing through colliders between two physics steps: each
    /// FixedUpdate a ray over the way travelled since the last one finds what was crossed, and the
    /// body is put back just before it, its motion into it stopped.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class DontGoThroughThings : MonoBehaviour
    {
        #region Members

        /// <summary>
        /// While false, nothing is checked or remembered.
        /// </summary>
        public bool UpdatePosition = true;

        [SerializeField]
        protected LayerMask CfgLayerMask = -1;

        /// <summary>
        /// How far before the hit point the body is put.
        /// </summary>
        [SerializeField]
        protected float CfgSkinWidth = 0.05f;

        private Vector3 _lastPosition;
        private Rigidbody _rigidbody;

        #endregion

        #region Methods

        /// <summary>
        /// Starts the travelled way anew from the current position (after a teleport or reuse).
        /// </summary>
        public void ResetLastPosition()
        {
            _lastPosition = Body.position;
        }

        private Rigidbody Body
        {
            get
            {
                if (_rigidbody == null)
                {
                    _rigidbody = GetComponent<Rigidbody>();
                }

                return _rigidbody;
            }
        }

        private void Awake()
        {
            ResetLastPosition();
        }

        private void FixedUpdate()
        {
            if (!UpdatePosition)
            {
                return;
            }

            Vector3 movement = Body.position - _lastPosition;
            float distance = movement.magnitude;
            RaycastHit hit;

            // The nearest hit being the body's own collider means nothing was crossed before it.
            if (distance > 0f &&
                Physics.Raycast(_lastPosition, movement / distance, out hit, distance, CfgLayerMask) &&
                !hit.collider.isTrigger &&
                hit.rigidbody != Body)
            {
                Body.position = hit.point - movement / distance * CfgSkinWidth;

                // Like a contact, it stops the motion into what was hit, so the body does not
                // pass through again in the next step.
                float into = Vector3.Dot(Body.velocity, hit.normal);
                if (into < 0f)
                {
                    Body.velocity -= hit.normal * into;
                }
            }

            _lastPosition = Body.position;
        }

        #endregion
    }
}
