/*
 * Applies area effects around a point. Explosion finds colliders on the given layers within a
 * sphere, pushes any rigidbody on them outward and damages any HealthProperty. Both the push and
 * the damage fall linearly to zero at the radius. If a damaged object is on the player layer,
 * Explosion also asks the camera to shake. ShakeCameraEvent does only the shake part. Both methods
 * read the static configuration and communication channel of ProjectileLogicUseCase, so that use
 * case must exist first.
 */
using CharacterLogic.Interface;
using DamageSystem.Args;
using DamageSystem.Base;
using ProjectileLogic.Implementation;
using UnityEngine;
using ZeroTypes.EventArguments;

namespace ProjectileLogic.Implementation.Projectiles.Utility
{
    public class ExplosionEffects
    {
        /// <summary>
        /// Explosion divides the camera shake by this value raised to the distance: a shake of 3 at
        /// distance 2 becomes 3 / 1.44, about 2.08.
        /// </summary>
        private const float CameraShakeDecreaseBase = 1.2f;
        private const float CameraShakeDuration = 0.35f;
        private const float ExplosionDamageDecreaseBase = 2.0f;
        
        public static void Explosion(Vector3 center, int explosionDamage, float force, float radius, float cameraShake, LayerMask affectedLayers)
        {
            Collider[] colliders = Physics.OverlapSphere(center, radius, affectedLayers);
            float distance;
            Vector3 directionVector;
            Vector3 explosionVector;
            int damage;
            HealthProperty healthProperty;

            foreach (Collider collider in colliders)
            {
                // Distance is measured to the collider's transform, not its surface. A large
                // collider can therefore overlap the sphere yet lie farther than the radius, and
                // it then gets zero force and damage.
                distance = Vector3.Distance(collider.transform.position, center);

                // GetComponent finds a rigidbody only on the collider's own GameObject, and
                // AddForce uses the default force mode.
                if (collider.GetComponent<UnityEngine.Rigidbody>())
                {
                    directionVector = (collider.GetComponent<UnityEngine.Rigidbody>().position - center).normalized;
                    explosionVector = directionVector*(GetExplosionForceAtPosition(force, radius, distance));

                    collider.GetComponent<UnityEngine.Rigidbody>().AddForce(explosionVector);
                }

                healthProperty = collider.GetComponent<HealthProperty>();

                if(healthProperty != null)
                {
                    damage = GetExplosionDamageAtPosition(explosionDamage, radius, distance);
                    healthProperty.ApplyDamage(new ApplyDamageEventArgs(damage));

                    // Each player-layer collider with a HealthProperty takes damage and broadcasts
                    // its own shake.
                    if (collider.gameObject.layer == ProjectileLogicUseCase.Config.CfgPlayerLayer)
                    {
                        ProjectileLogicUseCase.CommunicationComponent.BroadcastEvent("ShakeCamera",
                            new ShakeCameraEventArgs(CameraShakeDuration, new Vector3(1f,1f,0)*(cameraShake/Mathf.Pow(CameraShakeDecreaseBase, distance))));
                    }
                }
            }
        }

        public static void ShakeCameraEvent(Vector3 center,float radius,float cameraShake)
        {
            // The config holds a layer index, so it is turned into a one-bit layer mask here.
            LayerMask affectedLayers = 1 << ProjectileLogicUseCase.Config.CfgPlayerLayer;

            Collider[] colliders = Physics.OverlapSphere(center, radius, affectedLayers);
            float distance;

            foreach (Collider collider in colliders)
            {
                distance = Mathf.Abs((collider.transform.position - center).magnitude);

                if (collider.gameObject.layer == ProjectileLogicUseCase.Config.CfgPlayerLayer)
                {
                    ProjectileLogicUseCase.CommunicationComponent.BroadcastEvent("ShakeCamera",
                        new ShakeCameraEventArgs(CameraShakeDuration, new Vector3(1f,1f,0)*GetCameraShakeAmountAtDistance(cameraShake, radius, distance)));
                }
            }
        }

        private static float GetCameraShakeAmountAtDistance(float maximumShake, float maximumDistance, float distance)
        {
            distance = Mathf.Abs(distance);
            maximumDistance = Mathf.Abs(maximumDistance);
            maximumShake = Mathf.Abs(maximumShake);

            if(distance > maximumDistance)
                return 0;

            // Linear falloff: a shake of 3 and a radius of 6 give a coefficient of -0.5, so
            // distance 2 yields 2 and distance 6 yields 0.
            float coefficient = -maximumShake/maximumDistance;
            return coefficient*distance + maximumShake;
        }

        /// <summary>
        /// Uses the same linear falloff as force, floored to whole points. Damage 100, radius 10
        /// and distance 4 give 60; distance 9.95 gives 0.5, which floors to 0. Abs makes negative
        /// inputs act as positive.
        /// </summary>
        private static int GetExplosionDamageAtPosition(int maximumDamage, float maximumDistance, float distance)
        {
            distance = Mathf.Abs(distance);
            maximumDistance = Mathf.Abs(maximumDistance);
            maximumDamage = Mathf.Abs(maximumDamage);

            if(distance > maximumDistance)
                return 0;

            float coefficient = -maximumDamage/maximumDistance;
            float damage = coefficient*distance + maximumDamage;

            return Mathf.FloorToInt(damage);
        }

        private static float GetExplosionForceAtPosition(float maximumForce, float maximumDistance, float distance)
        {
            distance = Mathf.Abs(distance);
            maximumDistance = Mathf.Abs(maximumDistance);
            maximumForce = Mathf.Abs(maximumForce);

            if(distance > maximumDistance)
                return 0;

            float coefficient = -maximumForce/maximumDistance;
            return coefficient*distance + maximumForce;
        }
    }
}
