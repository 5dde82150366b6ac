using UnityEngine;

namespace ControlsLogic.Interface
{
    /// <summary>
    /// What the level pieces ask of the controls: a camera shake.
    /// </summary>
    public interface IControls
    {
        void ShakeCamera(Vector3 amount, float duration);
    }
}
