using UnityEngine;

namespace PrefabCache
{
    /// <summary>
    /// A pooled rigidbody that starts at rest each time it is handed out.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class ReusableRigidbody : ReusablePrefab
    {
        public override void Restart()
        {
            base.Restart();

            Rigidbody body = GetComponent<Rigidbody>();
            body.velocity = Vector3.zero;
            body.angularVelocity = Vector3.zero;
        }
    }
}
