/*
 * Pooled object that deactivates itself CfgLifetime seconds after each Restart. Every frame it is
 * within range of the player character, it shakes the camera with a strength that falls off with
 * distance.
 */
using ControlsLogic.Implementation.Controls.Camera;
using PrefabCache;
using UnityEngine;

namespace Level.Implementation.Traps.ObjectSpawnerTrapObjects
{
    public class IndieSphere : ReusablePrefab
    {
        private const float CameraShakeDecreaseBase = 1.5f;

        private const float CameraShakeDuration = 1;

        [SerializeField]
        protected float CfgCameraShake = 2;

        [SerializeField]
        protected float CfgLifetime = 10;

        [SerializeField]
        protected float CfgMaxDistanceToPlayerForCameraToShake = 10;

        public override void Restart()
        {
            base.Restart();
            // Invoke finds the method by its name, so this string must stay in step with
            // DeactivatePrefab.
            Invoke("DeactivatePrefab", CfgLifetime);
        }

        private void LateUpdate()
        {
            float distance = Vector3.Distance(transform.position,
                LevelUseCase.Instance.CharacterLogicComponent.PlayerCharacterInstance.CharacterTransform.position);


            // Shake falls off as CfgCameraShake / 1.5^distance: with defaults, 2 at distance 0,
            // about 0.26 at 5, about 0.035 at 10.
            if (distance <= CfgMaxDistanceToPlayerForCameraToShake)
            {
                // Only the x and y axes shake, and a new 1 s shake is requested every frame while
                // the player is in range.
                LevelUseCase.Instance.ControlsComponent.ShakeCamera(
                    new Vector3(1, 1, 0)*(CfgCameraShake/Mathf.Pow(CameraShakeDecreaseBase, distance)),
                    CameraShakeDuration);
            }
        }
    }
}
