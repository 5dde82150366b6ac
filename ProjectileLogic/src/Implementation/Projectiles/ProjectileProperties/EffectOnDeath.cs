/*
 * Spawns a configured effect from the prefab cache at the projectile's position when its Death
 * event fires.
 */
using PrefabCache;
using ProjectileLogic.Implementation.Projectiles.Base;
using ProjectileLogic.Implementation.Projectiles.ProjectileProperties.Base;
using UnityEngine;

namespace ProjectileLogic.Implementation.Projectiles.ProjectileProperties
{
    public class EffectOnDeath : ProjectileProperty
    {
        [SerializeField]
        protected ReusablePrefab CfgDestructionEffect;

        protected override void OnDeath(object sender, Projectile.OnDeathEventArgs args)
        {
            // Unity's object truth test skips the spawn when no effect is assigned.
            if (CfgDestructionEffect)
                PrefabCache.PrefabCache.Instance.Instantiate(CfgDestructionEffect, transform.position);
        }
    }
}
