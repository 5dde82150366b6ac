/*
 * Teleports rigidbodies on the chosen layers from this trigger to a paired portal. They keep their
 * speed, but their velocity is turned to point along the exit portal's local right axis. Both
 * portals play their effect and then ignore entries for a one-second cooldown, so a body that
 * appears inside the exit's trigger is not sent straight back. For the player layer, begin and end
 * events are broadcast around the move.
 */
using ControlsLogic.Implementation.Controls.Camera;
using PrefabCache;
using UnityEngine;
using ZeroTypes.EventArguments;

namespace Level.Implementation.LevelGeometry
{
    [RequireComponent(typeof (Collider))]
    public class Portal : MonoBehaviour
    {
        /// <summary>
        /// Seconds a portal ignores entries after playing its effect; each teleport starts it on
        /// both portals of the pair.
        /// </summary>
        private const float TeleportCooldown = 1f;

        [SerializeField] protected LayerMask        CfgAffectedLayers;
        [SerializeField] protected Portal           CfgCorrespondingPortal;
        [SerializeField] protected ReusablePrefab   CfgTeleportEffect;
        private bool                                _readyForTeleporting = true;

        public void ExecuteTeleportEffects()
        {
            if (!_readyForTeleporting)
            {
                return;
            }
            // This flag is also the lock for arrivals: it is what makes the exit portal ignore the
            // body that was just placed inside it.
            _readyForTeleporting = false;
            if (CfgTeleportEffect)
            {
                PrefabCache.PrefabCache.Instance.Instantiate(CfgTeleportEffect,
                                                             transform.position,
                                                             transform.rotation);
            }
            // SetPortalReady is called by name through Invoke, so renaming it means the portal
            // never becomes ready again.
            Invoke("SetPortalReady", TeleportCooldown);
        }

        private void OnTriggerEnter(Collider col)
        {
            if (!_readyForTeleporting)
            {
                return;
            }


            if ((CfgAffectedLayers & (1 << col.gameObject.layer)) > 0 && CfgCorrespondingPortal &&
                col.GetComponent<Rigidbody>())
            {
                // disallow teleportation for Effects or other non solids
                Rigidbody rb    = col.GetComponent<Rigidbody>();
                // Only the size of the velocity is kept and the old direction is dropped; a body
                // moving at 5 units per second leaves at 5 along the exit's right axis, whichever
                // way it came in.
                float     speed = rb.velocity.magnitude;

                if (rb.gameObject.layer == LevelUseCase.Instance.PlayerLayer)
                {
                    LevelUseCase.Instance.CommunicationComponent.BroadcastEvent("PlayerBeginTeleport",
                                                                                new
                                                                                    TeleportObjectEventArgs(rb.gameObject,
                                                                                                            gameObject));
                }


                // Effects at the entry position
                ExecuteTeleportEffects();

                // Effects at the exit position
                CfgCorrespondingPortal.ExecuteTeleportEffects();

                // move object to corresponding portal position
                rb.position = CfgCorrespondingPortal.transform.position;
                // make it keep its momentum
                rb.velocity = CfgCorrespondingPortal.transform.TransformDirection(Vector3.right) * speed;

                if (rb.gameObject.layer == LevelUseCase.Instance.PlayerLayer)
                {
                    LevelUseCase.Instance.CommunicationComponent.BroadcastEvent("PlayerEndTeleport",
                                                                                new
                                                                                    TeleportObjectEventArgs(rb.gameObject,
                                                                                                            gameObject));
                }
            }
        }

        private void SetPortalReady()
        {
            _readyForTeleporting = true;
        }
    }
}
