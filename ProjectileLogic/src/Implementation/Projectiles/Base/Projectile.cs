/*
 * Base behaviour for projectiles that are reused through the prefab cache. Restart rebuilds the
 * visual state each time the projectile is reused. The Birth, Death and Impact events let attached
 * property components react without knowing the concrete projectile type. Restart takes particle
 * systems from the cache and parents them to the projectile. When the base class reports
 * deactivation, the particle systems are detached and stopped, and the lights and trails are
 * switched off. Subclasses decide when Death and Impact are raised.
 */
using PrefabCache;
using UnityEngine;

namespace ProjectileLogic.Implementation.Projectiles.Base
{
    public abstract class Projectile : ReusablePrefab
    {
        #region Events
        public delegate void BirthEventHandler(object sender, OnBirthEventArgs args);
        public delegate void DeathEventHandler(object sender, OnDeathEventArgs args);
        public delegate void ImpactEventHandler(object sender, OnImpactEventArgs args);

        public class OnBirthEventArgs
        {
            public OnBirthEventArgs () {}
        }

        public class OnDeathEventArgs
        {
            public OnDeathEventArgs() {}
        }

        public class OnImpactEventArgs
        {
            public OnImpactEventArgs(Vector3 hitPosition, GameObject objectHit, Vector3 hitNormal, UnityEngine.Rigidbody rigidbodyhit)
            {
                HitPosition = hitPosition;
                ObjectHit = objectHit;
                HitNormal = hitNormal;
                RigidbodyHit = rigidbodyhit;
            }

            public Vector3 HitNormal { get; private set; }
            public Vector3 HitPosition { get; private set; }
            public GameObject ObjectHit { get; private set; }
            public UnityEngine.Rigidbody RigidbodyHit { get; private set; }
        }

        public event BirthEventHandler Birth;
        public event DeathEventHandler Death;
        public event ImpactEventHandler Impact;
        #endregion

        #region Attributes
        [SerializeField]
        protected Light[] Lights;

        [SerializeField]
        protected ReusablePrefab[] ParticleSystems;

        [SerializeField]
        protected TrailRenderer[] TrailRenderers;

        /// <summary>
        /// Holds one slot per entry of ParticleSystems; Restart fills the slots with the instances
        /// currently attached to this projectile.
        /// </summary>
        protected ReusableParticleSystem[] _particleSystemsInUse;
        #endregion

        #region Methods
        /// <summary>
        /// The base version only deactivates the prefab and raises no Death event; subclasses that
        /// need one override this method.
        /// </summary>
        public virtual void DestroyProjectile()
        {
            DeactivatePrefab();
        }

        /// <summary>
        /// The null check covers a Restart that runs before Awake has allocated the array. Each
        /// call takes fresh particle systems from the cache at the current position and parents
        /// them so they follow the projectile in flight.
        /// </summary>
        public override void Restart()
        {
            if (_particleSystemsInUse == null)
                _particleSystemsInUse = new ReusableParticleSystem[ParticleSystems.Length];

            gameObject.SetActive(true);

            for (int i = 0; i < ParticleSystems.Length; i++)
            {
                var ps = PrefabCache.PrefabCache.Instance.Instantiate(ParticleSystems[i],transform.position) as ReusableParticleSystem;
                ps.transform.parent = transform;
                _particleSystemsInUse[i] = ps;
            }

            foreach (Light t in Lights)
                t.enabled = true;

            foreach (TrailRenderer t in TrailRenderers)
                t.enabled = true;

            TriggerBirthEvent(new OnBirthEventArgs());
        }
        #endregion
        
        #region MonoBehaviour functions
        /// <summary>
        /// Derived classes that declare their own Awake hide this one and must call base.Awake(),
        /// as the raycast and rigidbody projectiles do; otherwise the deactivation cleanup is never
        /// subscribed.
        /// </summary>
        protected void Awake()
        {
            PrefabDeactivated += OnPrefabDeactivated;
            _particleSystemsInUse = new ReusableParticleSystem[ParticleSystems.Length];
        }

        protected void OnPrefabDeactivated(ReusablePrefab deactivatedPrefab)
        {
            // Unparenting keeps the particle systems from following the projectile once it is
            // pooled; Stop then halts them.
            foreach (ReusableParticleSystem reusableParticleSystem in _particleSystemsInUse)
            {
                reusableParticleSystem.transform.parent = null;
                reusableParticleSystem.Stop();
            }

            foreach (Light t in Lights)
                t.enabled = false;

            foreach (TrailRenderer t in TrailRenderers)
                t.enabled = false;
        }
        #endregion
        
        #region Invoker methods
        /// <summary>
        /// An event with no subscribers is null, so invoking it without this check would throw.
        /// </summary>
        protected void TriggerBirthEvent(OnBirthEventArgs args)
        {
            if (Birth != null)
                Birth(this, args);
        }

        protected void TriggerDeathEvent(OnDeathEventArgs args)
        {
            if (Death != null)
                Death(this, args);
        }

        protected void TriggerImpactEvent(OnImpactEventArgs args)
        {
            if (Impact != null)
                Impact(this, args);
        }
        #endregion
    }
}
