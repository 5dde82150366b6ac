/*
 * Passes each published explosion position at once to the handlers of a static event; nothing is
 * stored.
 */
using System;
using UnityEngine;

namespace ProjectileLogic.Interface.Events.ExplodeEvents
{
    /// <summary>
    /// Publishes explosion positions to whoever subscribed to EventPublished.
    /// </summary>
    public static class ExplodeEventQueuePublisher
    {
        public static event Action<Vector3> EventPublished;

        public static void PublishEvent(Vector3 position)
        {
            // The local copy cannot turn null between the check and the call if the last handler
            // unsubscribes meanwhile.
            Action<Vector3> handlers = EventPublished;
            if (handlers != null)
            {
                handlers(position);
            }
        }
    }
}
