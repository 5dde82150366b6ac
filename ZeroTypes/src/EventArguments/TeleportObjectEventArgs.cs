using System;
using UnityEngine;

namespace ZeroTypes.EventArguments
{
    /// <summary>
    /// An object going through a portal.
    /// </summary>
    public class TeleportObjectEventArgs : EventArgs
    {
        public TeleportObjectEventArgs(GameObject teleportedObject, GameObject portal)
        {
            TeleportedObject = teleportedObject;
            Portal = portal;
        }

        public GameObject TeleportedObject { get; private set; }
        public GameObject Portal { get; private set; }
    }
}
