/*
 * Spawns a configured effect from the prefab cache at each point where the projectile reports an
 * impact.
 */
using PrefabCache;
using ProjectileLogic.Implementation.Projectiles.Base;
using ProjectileLogic.Implementation.Projectiles.ProjectileProperties.Base;
using UnityEngine;

namespace ProjectileLogic.Implementation.Projectiles.ProjectileProperties
{
    public class EffectOnImpact : ProjectileProperty
    {
        [SerializeField]
        protected ReusablePrefab CfgImpactEffect;

        protected override void OnImpact(object sender, Projectile.OnImpactEventArgs args)
        {
            // LookRotation points the effect's forward axis along the surface normal, with world
            // up as the reference.
            PrefabCache.PrefabCache.Instance.Instantiate(CfgImpactEffect, args.HitPosition, Quaternion.LookRotation(args.HitNormal, Vector3.up));
        }
    }
}
