/*
 * Moves a pooled projectile with iTween to a destination found by a raycast, then applies force
 * and damage to whatever the ray hit. InitializeProjectile records the target and starts the
 * tween. On arrival, iTween calls ExecuteImpactEffect, which raises Impact if there was a target,
 * always raises Death, and returns the projectile to the pool.
 */
using System.Collections;
using DamageSystem.Args;
using DamageSystem.Base;
using ProjectileLogic.Implementation.Projectiles.Base;
using UnityEngine;

namespace ProjectileLogic.Implementation.Projectiles.RaycastBased.Base
{
    public class RaycastProjectile : Projectile, IRaycastProjectile
    {
        [SerializeField]
        protected int CfgProjectileDamage;

        [SerializeField]
        protected float CfgProjectileImpactForce;

        [SerializeField]
        protected float CfgProjectileVelocity;

        private GameObject _currentTarget;
        private RaycastHit _hitInfo;
        /// <summary>
        /// Built once in Awake and reused for every flight; only the "position" entry changes.
        /// </summary>
        private Hashtable _ht_iTweenParams;

        public int ProjectileDamage
        {
            get { return CfgProjectileDamage; }
        }

        public float ProjectileImpactForce
        {
            get { return CfgProjectileImpactForce; }
        }

        public float ProjectileVelocity
        {
            get { return CfgProjectileVelocity; }
        }

        /// <summary>
        /// Stopping the tween first keeps ExecuteImpactEffect from firing on a projectile that has
        /// already been returned to the pool.
        /// </summary>
        public override void DestroyProjectile()
        {
            iTween.Stop(gameObject);
            base.DestroyProjectile();
        }

        public void InitializeProjectile(Vector3 destination, RaycastHit hitInfo)
        {
            _hitInfo = hitInfo;

            // A missed ray has no collider, so the projectile still flies to the destination but
            // only raises Death on arrival.
            if (hitInfo.collider)
                _currentTarget = hitInfo.collider.gameObject;
            else
                _currentTarget = null;

            _ht_iTweenParams["position"] = destination;

            iTween.MoveTo(gameObject, _ht_iTweenParams);
        }

        protected void Awake()
        {
            base.Awake();
            // The speed is read from ProjectileVelocity once here, so later changes to the
            // velocity field do not affect the tween. The null "position" must be set by
            // InitializeProjectile before MoveTo runs.
            _ht_iTweenParams = iTween.Hash("position", null,
                "speed", ProjectileVelocity,
                "easetype", iTween.EaseType.linear,
                "oncompletetarget", gameObject,
                "oncomplete", "ExecuteImpactEffect",
                "islocal", false);
        }

        protected void ExecuteImpactEffect()
        {
            if (_currentTarget)
            {
                var targetRigidbody = _currentTarget.GetComponent<UnityEngine.Rigidbody>();
                var targetHealthProperty = _currentTarget.GetComponent<HealthProperty>();

                // The impulse pushes along the projectile's forward axis at the destination point,
                // and ProjectileImpactForce sets its size.
                if (targetRigidbody)
                    targetRigidbody.AddForceAtPosition(
                        transform.TransformDirection(Vector3.forward*ProjectileImpactForce),
                        (Vector3) _ht_iTweenParams["position"], ForceMode.Impulse);

                if (targetHealthProperty)
                    targetHealthProperty.ApplyDamage(new ApplyDamageEventArgs(ProjectileDamage));

                TriggerImpactEvent(new OnImpactEventArgs((Vector3) _ht_iTweenParams["position"], _currentTarget,
                    _hitInfo.normal, _hitInfo.rigidbody));
            }

            TriggerDeathEvent(new OnDeathEventArgs());
            DeactivatePrefab();
        }
    }
}
