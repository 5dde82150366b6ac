using DamageSystem.Args;
using DamageSystem.Base;
using Level.Implementation.Traps.Base;
using UnityEngine;

namespace Level.Implementation.Traps
{
    [RequireComponent(typeof(Collider))]
    public class DamageZone : Trap
    {
        [SerializeField]
        protected int CfgDamage = 10;

        protected override void TriggerTrapEffects(GameObject objectEntered)
        {
            HealthProperty healthProperty = objectEntered.GetComponent<HealthProperty>();
            if (healthProperty)
            {
                healthProperty.ApplyDamage(new ApplyDamageEventArgs(CfgDamage));
            }
        }

        /// <summary>
        /// Runs on every physics step while inside and strikes again, like an entry, each time the
        /// trap is ready, so the layers, delay and cooldown hold for staying as well.
        /// </summary>
        private void OnTriggerStay(Collider c)
        {
            OnTriggerEnter(c);
        }
    }
}
