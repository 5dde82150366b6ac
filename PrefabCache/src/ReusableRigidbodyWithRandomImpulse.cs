using UnityEngine;

namespace PrefabCache
{
    /// <summary>
    /// A pooled rigidbody that gets an impulse of CfgImpulse in a random direction each time it is
    /// handed out.
    /// </summary>
    public class ReusableRigidbodyWithRandomImpulse : ReusableRigidbody
    {
        [SerializeField]
        protected float CfgImpulse = 1.0f;

        public override void Restart()
        {
            base.Restart();
            GetComponent<Rigidbody>().AddForce(UnityEngine.Random.onUnitSphere * CfgImpulse, ForceMode.Impulse);
        }
    }
}
