using System;
using UnityEngine;

namespace ZeroTypes.EventArguments
{
    /// <summary>
    /// A force to add to a rigidbody, with its force mode.
    /// </summary>
    public class AddForceEventArgs : EventArgs
    {
        public AddForceEventArgs(Vector3 forceVector, ForceMode forceMode)
        {
            ForceVector = forceVector;
            ForceMode = forceMode;
        }

        public Vector3 ForceVector { get; private set; }
        public ForceMode ForceMode { get; private set; }
    }
}
