/*
 * A pooled flying enemy that chases the player through FlyingEnemyMovement and blows itself up.
 * Once the player character exists, Start aims the movement at it, clears or restores the target
 * on the player's death and respawn, and can poll engagement range to switch chasing on and off.
 * Reaching the player and lifetime expiry both apply damage equal to MaxHealth; the depletion
 * event from HealthProperty starts one explosion coroutine, which publishes blast and camera shake
 * events, deals area damage and returns the object to the pool. Restart resets physics, health,
 * the lifetime timer and the exploded flag for reuse.
 */
using System;
using System.Collections;
using AILogic.Interface.Events.CameraShakeEvents;
using CharacterLogic.Interface.Args;
using DamageSystem.Args;
using DamageSystem.Base;
using PrefabCache;
using ProjectileLogic.Implementation.Projectiles.Utility;
using UnityEngine;

namespace AILogic.Implementation.Flying
{
    [RequireComponent(typeof(HealthProperty))]
    [RequireComponent(typeof(FlyingEnemyMovement))]
    public class MechanoCoptor : ReusablePrefab
    {
        #region Members and Properties

        [SerializeField]
        protected LayerMask CfgAffectedLayers;
        [SerializeField]
        protected float CfgCameraShake = 3.0f;
        /// <summary>
        /// Zero or less (the default -1) turns off range polling, so ChaseTarget keeps the true set
        /// in FlyingEnemyMovement.Awake.
        /// </summary>
        [SerializeField]
        protected float CfgEngagementRange = -1;
        /// <summary>
        /// Seconds between range checks, used as the InvokeRepeating interval.
        /// </summary>
        [SerializeField]
        protected float CfgEngagementRangeCheckFrequency = 1.0f;
        [SerializeField]
        protected int CfgExplosionDamage;
        [SerializeField]
        protected float CfgExplosionForce;
        [SerializeField]
        protected float CfgExplosionRadius;
        /// <summary>
        /// Seconds after each Restart before LifetimeExpired forces the self-destruct.
        /// </summary>
        [SerializeField]
        protected float CfgLifetime;

        /// <summary>
        /// Set when the explosion starts so that later depletion events do nothing until Restart
        /// clears it.
        /// </summary>
        private bool exploded;
        private HealthProperty health;
        private FlyingEnemyMovement movement;

        #endregion

        #region Simulation

        public override void Restart()
        {
            base.Restart();

            // Undoes the SetActive(false) from DeactivatePrefab so the pooled object runs again.
            gameObject.SetActive(true);
            // Zeroing both velocities keeps a reused coptor from carrying over motion from its
            // previous life.
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

            health.Health = health.MaxHealth;

            // Cancelling first leaves only one pending lifetime timer if Restart runs before the
            // old timer fired.
            CancelInvoke("LifetimeExpired");
            Invoke("LifetimeExpired", CfgLifetime);

            exploded = false;
        }

        protected override void DeactivatePrefab()
        {
            gameObject.SetActive(false);
            base.DeactivatePrefab();
        }

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            health = GetComponent<HealthProperty>();

            if (health == null)
                throw new Exception("There is no health component attached to this meachano coptor.");

            // Subscribed once in Awake, so the handler stays in place across pooled reuses.
            health.LifepointsDepleted += HealthOnLifepointsDepleted;

            movement = GetComponent<FlyingEnemyMovement>();
        }

        private void CheckEngagementRange()
        {
            if (IsPlayerCharacterInEngagementRange())
                movement.ChaseTarget = true;
            else
                movement.ChaseTarget = false;
        }

        /// <summary>
        /// Blast and shake events go out at once; the damaging explosion follows after a random 0
        /// to 0.1 s delay, and then the object returns to the pool.
        /// </summary>
        private IEnumerator Explode()
        {
            //Create a fiery blast to hide model change
            ProjectileLogic.Interface.Events.ExplodeEvents
                    .ExplodeEventQueuePublisher.PublishEvent(transform.position);
            //Create shake event
            CameraShakeEventQueuePublisher.PublishEvent(CameraShakeSource.Explosion);

            //Create visual explosion effect
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 0.1f));
            ExplosionEffects.Explosion(
                    transform.position,
                    CfgExplosionDamage,
                    CfgExplosionForce,
                    CfgExplosionRadius,
                    CfgCameraShake,
                    CfgAffectedLayers);

            DeactivatePrefab();
        }

        /// <summary>
        /// On lifepoints depletion MechanoCoptors explodes normally.
        /// </summary>
        private void HealthOnLifepointsDepleted(object sender, LifepointsDepletedEventArgs args)
        {
            if (!exploded)
            {
                exploded = true;
                StartCoroutine(Explode());
            }
        }

        private bool IsPlayerCharacterInEngagementRange()
        {
            // Reads the live player position on each call; a distance exactly equal to the range
            // counts as in range.
            if (Vector3.Distance(
                    AILogicUseCase.Instance.PlayerCharacter.CharacterTransform.position,
                    transform.position) <= CfgEngagementRange)
            {
                return true;
            }
            return false;
        }

        private void LifetimeExpired()
        {
            // Dealing MaxHealth as damage sends lifetime expiry through the same depletion path as
            // being shot down.
            health.ApplyDamage(new ApplyDamageEventArgs(health.MaxHealth));
        }

        /// <summary>
        /// If this MechanoCoptor's movement object has reached its target (the player),
        /// the MechanoCoptor inflicts a lot of damage on itself leading to a self-explosion.
        /// </summary>
        private void MovementOnTargetReached(object sender, FlyingEnemyMovement.TargetReachedEventHandlerArgs args)
        {
            health.ApplyDamage(new ApplyDamageEventArgs(health.MaxHealth));
        }

        private void OnCharacterKilled(object sender, CharacterKilledEventArgs args)
        {
            // With no target, FlyingEnemyMovement only avoids obstacles and LateUpdate stops
            // turning.
            movement.Target = null;
        }

        private void OnCharacterRespawned(object sender, CharacterRespawnedEventArgs args)
        {
            movement.Target = args.Character.CharacterTransform;
        }

        private IEnumerator Start()
        {
            if (movement == null)
                throw new Exception("There is no FlyingEnemyMovement component attached to this meachano coptor.");

            if (AILogicUseCase.Instance == null)
                throw new Exception("The reference to the instance of the usecase was null!");

            // Checks every 0.5 s until a player character exists; until then the coptor has no
            // target and only avoids obstacles.
            while (AILogicUseCase.Instance.PlayerCharacter == null)
            {
                yield return new WaitForSeconds(0.5f);
            }

            movement.Target = AILogicUseCase.Instance.PlayerCharacter.CharacterTransform;
            // TargetReached is hooked only once a target has been assigned.
            movement.TargetReached += MovementOnTargetReached;

            AILogicUseCase.Instance.PlayerCharacter.CharacterKilled += OnCharacterKilled;
            AILogicUseCase.Instance.PlayerCharacter.CharacterRespawned += OnCharacterRespawned;

            // Range polling starts with no delay and only for a positive range; e.g. range 20 with
            // frequency 1 checks once per second whether the player is within 20 units.
            if (CfgEngagementRange > 0)
                InvokeRepeating("CheckEngagementRange", 0, CfgEngagementRangeCheckFrequency);
        }

        #endregion
    }
}
