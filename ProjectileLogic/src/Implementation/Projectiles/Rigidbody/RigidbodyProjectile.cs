/*
 * Projectile driven by Unity physics. Restart launches it, and either the lifetime timer or a
 * caller ends it through DestroyProjectile. Every collision raises CollisionOccured and then
 * Impact. An optional DontGoThroughThings component is switched off on destroy and reset on
 * restart.
 */
using ProjectileLogic.Implementation.Projectiles.Base;
using UnityEngine;
using Utilities.Implementation;

namespace ProjectileLogic.Implementation.Projectiles.Rigidbody
{
    [RequireComponent(typeof (UnityEngine.Rigidbody))]
    public class RigidbodyProjectile : Projectile
    {
        #region Events
        public delegate void CollisionOccuredEventHandler(object sender, OnCollisionOccuredArgs args);

        public class OnCollisionOccuredArgs
        {
            public OnCollisionOccuredArgs(Collision collision)
            {
                Collision = collision;
            }

            public Collision Collision { get; private set; }
        }

        public event CollisionOccuredEventHandler CollisionOccured;
        #endregion
        
        #region Attritubtes
        [SerializeField] 
        protected Vector3 CfgInitialVelocity = Vector3.zero;

        [SerializeField] 
        protected float CfgLifetime = 1.0f;

        
        private DontGoThroughThings _dontGoThroughThings;
        #endregion

        #region Methods
        /// <summary>
        /// Cancelling the pending LifeTimeEnd keeps a stale timer from ending the projectile after
        /// it is reused from the pool.
        /// </summary>
        public override void DestroyProjectile()
        {
            if (_dontGoThroughThings)
                _dontGoThroughThings.UpdatePosition = false;

            CancelInvoke("LifeTimeEnd");
            TriggerDeathEvent(new OnDeathEventArgs());
            DeactivatePrefab();
        }

        /// <summary>
        /// The starting velocity is the player's current velocity plus CfgInitialVelocity in the
        /// projectile's local axes. For a projectile facing world forward, a player velocity of
        /// (0,0,5) and a config of (0,0,20) give (0,0,25). PlayerCharacterInstance must already be
        /// set by a respawn event. Birth is raised once by base.Restart and again here.
        /// </summary>
        public override void Restart()
        {
            base.Restart();

            gameObject.SetActive(true);
            Invoke("LifeTimeEnd", CfgLifetime);

            GetComponent<UnityEngine.Rigidbody>().angularVelocity = Vector3.zero;
            GetComponent<UnityEngine.Rigidbody>().velocity = ProjectileLogicUseCase.PlayerCharacterInstance.CharacterRigidbody.velocity;
            GetComponent<UnityEngine.Rigidbody>().AddRelativeForce(CfgInitialVelocity, ForceMode.VelocityChange);

            TriggerBirthEvent(new OnBirthEventArgs());


            // Make sure that everything has been reset.
            if (_dontGoThroughThings)
            {
                _dontGoThroughThings.ResetLastPosition();
                _dontGoThroughThings.UpdatePosition = true;
            }
        }

        protected override void DeactivatePrefab()
        {
            base.DeactivatePrefab();
            gameObject.SetActive(false);
        }
        #endregion

        #region MonoBehaviour functions
        private void Awake()
        {
            base.Awake();    

            _dontGoThroughThings = gameObject.GetComponent<DontGoThroughThings>();
        }

        /// <summary>
        /// This method is called by name through Invoke, so renaming it breaks the lifetime timer.
        /// </summary>
        private void LifeTimeEnd()
        {
            DestroyProjectile();
        }

        /// <summary>
        /// Uses the first contact point and normal. This handler does not destroy the projectile;
        /// properties such as ExplodeOnImpact do that.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            if (CollisionOccured != null)
                CollisionOccured(this, new OnCollisionOccuredArgs(collision));

            TriggerImpactEvent(new OnImpactEventArgs(collision.contacts[0].point, collision.gameObject,
                collision.contacts[0].normal, collision.rigidbody));
        }
        #endregion
    }
}
