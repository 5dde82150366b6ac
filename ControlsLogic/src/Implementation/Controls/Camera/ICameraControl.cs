using UnityEngine;

namespace ControlsLogic.Implementation.Controls.Camera
{
    /// <summary>
    /// Points the game camera at a target, e.g. the player after a (re)spawn.
    /// </summary>
    public interface ICameraControl
    {
        void CameraFollowTarget(Transform target);
    }
}
