/*
 * Explodes the projectile on every reported impact, removing it from play and applying area
 * damage, force and camera shake at its position.
 */
using ProjectileLogic.Implementation.Projectiles.Base;
using ProjectileLogic.Implementation.Projectiles.ProjectileProperties.Base;
using ProjectileLogic.Implementation.Projectiles.Utility;
using UnityEngine;

namespace ProjectileLogic.Implementation.Projectiles.ProjectileProperties
{
    public class ExplodeOnImpact : ProjectileProperty
    {
        [SerializeField]
        protected LayerMask CfgAffectedLayers;
        [SerializeField]
        protected float CfgCameraShake = 3.0f;
        [SerializeField]
        protected int CfgExplosionDamage;
        [SerializeField]
        protected float CfgExplosionForce;
        [SerializeField]
        protected float CfgExplosionRadius;

        /// <summary>
        /// The projectile is destroyed before the blast. On a rigidbody projectile
        /// DestroyProjectile also raises Death, so any death-triggered properties on the same
        /// object fire as well.
        /// </summary>
        protected override void OnImpact(object sender, Projectile.OnImpactEventArgs args)
        {
            (sender as Projectile).DestroyProjectile();

            ExplosionEffects.Explosion(transform.position, CfgExplosionDamage, CfgExplosionForce, CfgExplosionRadius, CfgCameraShake, CfgAffectedLayers);
        }
    }
}
