/*
 * Detonates an explosion at the projectile's position when its Death event fires. It passes the
 * configured damage, force, radius, camera shake and layer mask; ExplosionEffects computes all
 * falloff.
 */
using ProjectileLogic.Implementation.Projectiles.Base;
using ProjectileLogic.Implementation.Projectiles.ProjectileProperties.Base;
using ProjectileLogic.Implementation.Projectiles.Utility;
using UnityEngine;

namespace ProjectileLogic.Implementation.Projectiles.ProjectileProperties
{
    public class ExplodeOnDeath : ProjectileProperty
    {
        [SerializeField] 
        protected LayerMask CfgAffectedLayers;
        /// <summary>
        /// This is the camera shake before distance falloff; it defaults to 3 when not set in the
        /// inspector.
        /// </summary>
        [SerializeField]
        protected float CfgCameraShake = 3.0f;
        [SerializeField]
        protected int CfgExplosionDamage;
        [SerializeField]
        protected float CfgExplosionForce;
        [SerializeField]
        protected float CfgExplosionRadius;

        protected override void OnDeath(object sender, Projectile.OnDeathEventArgs args)
        {
            ExplosionEffects.Explosion(transform.position, CfgExplosionDamage, CfgExplosionForce, CfgExplosionRadius, CfgCameraShake, CfgAffectedLayers);
        }
    }
}
