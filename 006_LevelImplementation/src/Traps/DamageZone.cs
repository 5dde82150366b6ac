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
        /// Runs on every physics step while inside, bypassing the ready flag, delay and cooldown,
        /// so damage is applied per step on top of the entry hit.
        /// </summary>
        private void OnTriggerStay(Collider c)
        {
            TriggerTrapEffects(c.gameObject);
        }
    }
}
