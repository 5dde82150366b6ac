/*
 * Damage trap that checks the entering object for a HealthProperty; if it has one, it deals
 * CfgDamage to it and then sets off an explosion at the zone's own position. Objects without one
 * get neither the damage nor the explosion.
 */
using DamageSystem.Args;
using DamageSystem.Base;
using Level.Implementation.Traps.Base;
using ProjectileLogic.Implementation.Projectiles.Utility;
using UnityEngine;

namespace Level.Implementation.Traps
{
    public class ConfigurableDamageZone : Trap
    {
        [SerializeField]
        private LayerMask CfgAffectedLayers;

        [SerializeField]
        private float CfgCameraShake;

        [SerializeField]
        private int CfgDamage;

        [SerializeField]
        private int CfgExplosionDamage;

        [SerializeField]
        private float CfgExplosionForce;

        [SerializeField]
        private float CfgExplosionRadius;

        protected override void TriggerTrapEffects(GameObject objectEntered)
        {
            HealthProperty healthProperty = objectEntered.GetComponent<HealthProperty>();
            if (healthProperty)
            {
                healthProperty.ApplyDamage(new ApplyDamageEventArgs(CfgDamage));

                // The blast uses CfgAffectedLayers, which is kept apart from the base
                // AffectedLayers that only decide what sets the trap off.
                ExplosionEffects.Explosion(transform.position, CfgExplosionDamage, CfgExplosionForce, CfgExplosionRadius,
                    CfgCameraShake, CfgAffectedLayers);
            }
        }
    }
}
