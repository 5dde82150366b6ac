/*
 * Turns a crate into a one-time explosion. When its health runs out, it waits a short random time,
 * then applies area damage, force and camera shake through ExplosionEffects. It then spawns a
 * pooled effect in its place and destroys itself.
 */
using System.Collections;
using DamageSystem.Args;
using DamageSystem.Base;
using PrefabCache;
using ProjectileLogic.Implementation.Projectiles.Utility;
using UnityEngine;

namespace Level.Implementation.LevelGeometry
{
    [RequireComponent(typeof (HealthProperty))]
    public class ExplosiveCrate : MonoBehaviour
    {
        [SerializeField] protected LayerMask           CfgExplosionAffectedLayers;
        [SerializeField] protected float               CfgExplosionCameraShake;
        [SerializeField] protected int                 CfgExplosionDamage;
        [SerializeField] protected ReusablePrefab      CfgExplosionEffect;
        [SerializeField] protected float               CfgExplosionForce;
        [SerializeField] protected float               CfgExplosionRadius;
        private bool                                   _exploded;
        private HealthProperty                         _health;

        private IEnumerator Explode()
        {
            // A random wait of up to 0.1 seconds spreads out crates whose health ran out in the
            // same frame, as in a chain, so their explosions do not all land at once.
            yield return new WaitForSeconds(Random.Range(0f, 0.1f));
            ExplosionEffects.Explosion(transform.position,
                                       CfgExplosionDamage,
                                       CfgExplosionForce,
                                       CfgExplosionRadius,
                                       CfgExplosionCameraShake,
                                       CfgExplosionAffectedLayers);
            PrefabCache.PrefabCache.Instance.Instantiate(CfgExplosionEffect, transform.position, transform.rotation);
            Destroy(gameObject);
        }

        private void HealthOnLifepointsDepleted(object sender, LifepointsDepletedEventArgs args)
        {
            // Guards against a second depletion event during the wait, which would otherwise start
            // a second explosion coroutine.
            if (!_exploded)
            {
                _exploded = true;
                StartCoroutine(Explode());
            }
        }

        private void Start()
        {
            _health                       = GetComponent<HealthProperty>();
            _health.LifepointsDepleted += HealthOnLifepointsDepleted;
        }
    }
}
