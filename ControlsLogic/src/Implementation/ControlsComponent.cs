/*
 * Connects player input and camera shakes to the rest of the game. The constructor clones the
 * configured camera prefab, adds a CameraFollow and copies the offset and both delays from the
 * config. It then subscribes to "ShakeCamera" on the bus, so the bus route and the direct
 * ShakeCamera call both end in CameraFollow.Shake. Move and jump calls look up the player
 * character in ICharacterLogic on each call instead of storing it.
 */
using CharacterLogic.Interface;
using Communication.Interface;
using ControlsLogic.Implementation.Controls.Camera;
using ControlsLogic.Interface;
using UnityAdapter.Args;
using UnityEngine;
using ZeroTypes.EventArguments;

namespace ControlsLogic.Implementation
{
    /// <summary>
    /// Makes the game camera from the config, turns move and jump commands into calls on the
    /// player character, and shakes the camera on request or on "ShakeCamera".
    /// </summary>
    public class ControlsComponent : IControls, ICameraControl
    {
        #region Variables and Properties

        private readonly CameraFollow _camera;
        private readonly ICharacterLogic _characterLogic;
        private readonly ICommunication _communication;

        #endregion

        #region Constructor

        public ControlsComponent(ICommunication communication, ICharacterLogic characterLogic, ApplicationCoreConfig config)
        {
            _communication = communication;
            _characterLogic = characterLogic;

            // Until CameraFollowTarget sets a target, CameraFollow only adds shake to the position
            // it already holds.
            _camera = Object.Instantiate(config.CfgCameraPrefab).AddComponent<CameraFollow>();
            _camera.DistanceToTarget = config.CfgCameraDistanceToPlayer;
            _camera.FollowDelay = config.CfgCameraFollowDelay;
            _camera.LookAtDelay = config.CfgCameraLookAtDelay;

            // Only broadcasts whose arguments are ShakeCameraEventArgs, or a subclass of it, reach
            // OnShakeCamera.
            _communication.SubscribeToEvent<ShakeCameraEventArgs>("ShakeCamera", OnShakeCamera);
        }

        #endregion

        #region Methods

        public void CameraFollowTarget(Transform target)
        {
            // Setting null stops following, and the camera keeps its last position apart from
            // shake.
            _camera.Target = target;
        }

        /// <summary>
        /// Also broadcast as "JumpInput", so the grappling hook lets go on a jump.
        /// </summary>
        public void Jump(JumpArgs args)
        {
            // The character jumps before the broadcast. Listeners of "JumpInput" get the same
            // JumpArgs object.
            _characterLogic.PlayerCharacterInstance.Jump(args);
            _communication.BroadcastEvent("JumpInput", args);
        }

        public void ShakeCamera(Vector3 amount, float duration)
        {
            // A new shake replaces a running one because amount and end time are overwritten, not
            // added. For example, a duration of 0.5 at time 10 shakes until 10.5.
            _camera.Shake(amount, duration);
        }

        public void StartMoveLeft()
        {
            _characterLogic.PlayerCharacterInstance.StartMoveLeft();
        }

        public void StartMoveRight()
        {
            _characterLogic.PlayerCharacterInstance.StartMoveRight();
        }

        public void StopMoving()
        {
            _characterLogic.PlayerCharacterInstance.StopMoving();
        }

        private void OnShakeCamera(ShakeCameraEventArgs args)
        {
            ShakeCamera(args.Amount, args.Duration);
        }

        #endregion
    }
}
