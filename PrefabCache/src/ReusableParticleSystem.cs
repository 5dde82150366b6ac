using UnityEngine;

namespace PrefabCache
{
    /// <summary>
    /// A pooled particle effect: plays on Restart; Stop stops it and frees it.
    /// </summary>
    [RequireComponent(typeof(ParticleSystem))]
    public class ReusableParticleSystem : ReusablePrefab
    {
        public override void Restart()
        {
            base.Restart();
            GetComponent<ParticleSystem>().Play();
        }

        public void Stop()
        {
            GetComponent<ParticleSystem>().Stop();
            DeactivatePrefab();
        }
    }
}
