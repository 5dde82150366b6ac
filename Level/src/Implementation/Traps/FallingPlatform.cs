/*
 * Platform held by a ConfigurableJoint that drops once triggered: removing the joint and turning
 * on gravity lets its Rigidbody fall freely.
 */
using Level.Implementation.Traps.Base;
using UnityEngine;

namespace Level.Implementation.Traps
{
    public class FallingPlatform : Trap
    {
        private ConfigurableJoint _configurableJoint;

        protected override void TriggerTrapEffects(GameObject objectEntered)
        {
            Destroy(_configurableJoint);
            GetComponent<Rigidbody>().useGravity = true;
        }

        private void Start()
        {
            _configurableJoint = gameObject.GetComponent<ConfigurableJoint>();
        }
    }
}
