/*
 * Steers a Rigidbody toward Target on each physics step with acceleration forces, using
 * spherecasts to dodge obstacles. When the path to the target is blocked, or there is no target to
 * chase, it probes eight fixed directions, caches the hits in raycastHits and pushes away from
 * each hit; otherwise it accelerates straight at the target until within CfgMinDistanceToTarget,
 * then raises TargetReached. Velocity is clamped at the end of every step, and LateUpdate turns
 * the object to face the target horizontally.
 */
using System.Collections.Generic;
using CharacterLogic.Interface.Args;
using DamageSystem.Args;
using DamageSystem.Base;
using PrefabCache;
using ProjectileLogic.Implementation.Projectiles.Utility;
using UnityEngine;

namespace AILogic.Implementation.Flying
{
    [RequireComponent(typeof(Rigidbody))]
    public class FlyingEnemyMovement : MonoBehaviour 
    {
        #region Members and Properties
        
        /// <summary>
        /// Only colliders on these layers are seen by the spherecasts here, both toward the target
        /// and around the object.
        /// </summary>
        [SerializeField]
        protected LayerMask CfgCollisionCheckLayers;
        /// <summary>
        /// Remember to change the collider layer to "ProjectilePassThru" if there is the possibility
        /// that a game object collider might hinder this coptor from collision checking.
        /// </summary>
        [SerializeField]
        protected float CfgCollisionCheckDistance = 5.0f;
        [SerializeField]
        protected float CfgCollisionCheckSpherecastRadius = 3.0f;
        /// <summary>
        /// Serves both as the cap on each avoidance push and as the acceleration toward the target.
        /// </summary>
        [SerializeField]
        protected float CfgMaxAvoidanceForce;
        [SerializeField]
        protected float CfgMaxVelocity;
        /// <summary>
        /// Within this distance and with a clear path, the object stops accelerating toward the
        /// target and raises TargetReached instead.
        /// </summary>
        [SerializeField]
        protected float CfgMinDistanceToTarget = 1.0f;

        /// <summary>
        /// Keys are the eight probe directions and values the latest spherecast result for each;
        /// the diagonal keys are not normalized, so their avoidance push is about 1.41 times that
        /// of an axis direction.
        /// </summary>
        private Dictionary<Vector3, RaycastHit> raycastHits;

        /// <summary>
        /// When false, Target is ignored for movement and only obstacle avoidance runs;
        /// MechanoCoptor toggles it by range.
        /// </summary>
        public bool ChaseTarget { get; set; }

        public Transform Target { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised on every physics step while the object stays within range of the target, not just
        /// once.
        /// </summary>
        internal event TargetReachedEventHandler TargetReached;

        internal delegate void TargetReachedEventHandler(object sender, TargetReachedEventHandlerArgs args);
        internal class TargetReachedEventHandlerArgs {}

        #endregion

        #region MonoBehaviour

        private void Awake()
        {
            // All eight directions are world axes in the X-Y plane; they do not rotate with the
            // object and nothing is probed along Z.
            raycastHits = new Dictionary<Vector3, RaycastHit>();
            raycastHits.Add(Vector3.right, new RaycastHit());
            raycastHits.Add(Vector3.right + Vector3.up, new RaycastHit());
            raycastHits.Add(Vector3.right - Vector3.up, new RaycastHit());
            raycastHits.Add(-Vector3.right, new RaycastHit());
            raycastHits.Add(-Vector3.right + Vector3.up, new RaycastHit());
            raycastHits.Add(-Vector3.right - Vector3.up, new RaycastHit());
            raycastHits.Add(Vector3.up, new RaycastHit());
            raycastHits.Add(-Vector3.up, new RaycastHit());

            ChaseTarget = true;
        }

        /// <summary>
        /// Calculates the avoidance vector based on the information produced by
        /// CheckPossibleSorroundingCollisions.
        /// </summary>
        private Vector3 CalculateAvoidanceVector()
        {
            // Each cached hit with a collider adds a push opposite its probe direction of size
            // CfgMaxAvoidanceForce / distance clamped to [0, CfgMaxAvoidanceForce]; e.g. with
            // force 10, a hit at distance 4 gives 2.5 and one at 0.5 gives 20, clamped to 10.
            var avoidanceVector = Vector3.zero;

            foreach (var hit in raycastHits)
            {
                // Probes that hit nothing hold a default RaycastHit whose collider is null, so
                // they add nothing.
                if (hit.Value.collider)
                    avoidanceVector += -hit.Key*Mathf.Clamp(CfgMaxAvoidanceForce/hit.Value.distance, 0, CfgMaxAvoidanceForce);
            }

            return avoidanceVector;
        }

        /// <summary>
        /// Checks for collisions in direction of the target.
        /// </summary>
        private bool CheckPossibleCollisionInDirectionToTarget(out RaycastHit possibleCollision)
        {
            var directionToTargetVector = (Target.position - transform.position).normalized;
            // The cast length is the smaller of the target distance and CfgCollisionCheckDistance,
            // so obstacles beyond the target are ignored; e.g. a target 3 away with check distance
            // 5 casts 3.
            var distance = Mathf.Min(Vector3.Distance(Target.position, transform.position), CfgCollisionCheckDistance);

            if (Physics.SphereCast(
                transform.position,
                CfgCollisionCheckSpherecastRadius,
                directionToTargetVector,
                out possibleCollision,
                distance,
                CfgCollisionCheckLayers))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks for collisions in the 8 directions around the transform.
        /// </summary>
        private void CheckPossibleSorroundingCollisions()
        {
            RaycastHit collisionHit;

            // Keys are copied first because writing to the dictionary while enumerating its own
            // key collection would invalidate the enumerator.
            var directions = new List<Vector3>(raycastHits.Keys);
            foreach (var direction in directions)
            {
                // The result is ignored on purpose: a miss leaves collisionHit at its default,
                // which CalculateAvoidanceVector treats as no obstacle.
                Physics.SphereCast(
                        transform.position,
                        CfgCollisionCheckSpherecastRadius,
                        direction,
                        out collisionHit,
                        CfgCollisionCheckDistance,
                        CfgCollisionCheckLayers);

                raycastHits[direction] = collisionHit;
            }
        }

        private void EnforceMaxVelocity()
        {
            // Rescales the speed down to CfgMaxVelocity and keeps the direction; e.g. with a cap
            // of 8, a speed of 10 becomes 8 on the same heading.
            var velocity = GetComponent<Rigidbody>().velocity;
            if (velocity.magnitude > CfgMaxVelocity)
            {
                GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized*CfgMaxVelocity;
            }
        }

        private void FixedUpdate()
        {
            if (Target && ChaseTarget)
            {
                RaycastHit collisionHit;

                // A blocked line to the target means only avoidance is applied on this step, with
                // no pull toward the target.
                if (CheckPossibleCollisionInDirectionToTarget(out collisionHit))
                {
                    CheckPossibleSorroundingCollisions();

                    GetComponent<Rigidbody>().AddForce(CalculateAvoidanceVector(), ForceMode.Acceleration);
                }
                else
                {
                    if (Vector3.Distance(transform.position, Target.position) > CfgMinDistanceToTarget)
                    {
                        GetComponent<Rigidbody>().AddForce(
                            (Target.position - transform.position).normalized*
                            CfgMaxAvoidanceForce, ForceMode.Acceleration);
                    }
                    else
                    {
                        if (TargetReached != null)
                            TargetReached(this, new TargetReachedEventHandlerArgs());
                    }
                }
            }
            else
            {
                // Without a target, or with chasing off, the object only pushes away from nearby
                // obstacles.
                CheckPossibleSorroundingCollisions();

                GetComponent<Rigidbody>().AddForce(CalculateAvoidanceVector(), ForceMode.Acceleration);
            }

            // Runs on every step, whichever branch was taken above.
            EnforceMaxVelocity();
        }

        private void LateUpdate()
        {
            if (!Target || !gameObject.active)
                return;

            var target = Target.position;
            // Flattening the look point to this object's height keeps the turn horizontal, so it
            // yaws toward the target without pitching.
            target.y = transform.position.y;

            // iTween eases the rotation toward the point each frame at speed 6 instead of snapping
            // to it.
            iTween.LookUpdate(gameObject, target, 6.0f);
        }

        #endregion
    }
}
