using System;
using UnityEngine;

namespace ZeroTypes.EventArguments
{
    /// <summary>
    /// A camera shake of the given amount per axis, lasting duration seconds.
    /// </summary>
    public class ShakeCameraEventArgs : EventArgs
    {
        public ShakeCameraEventArgs(float duration, Vector3 amount)
        {
            Duration = duration;
            Amount = amount;
        }

        public float Duration { get; private set; }
        public Vector3 Amount { get; private set; }
    }
}
