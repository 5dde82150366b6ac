using System;

namespace AILogic.Interface.Events.CameraShakeEvents
{
    /// <summary>
    /// What caused a camera shake.
    /// </summary>
    public enum CameraShakeSource
    {
        Explosion
    }

    /// <summary>
    /// Publishes camera shake requests to whoever subscribed to EventPublished.
    /// </summary>
    public static class CameraShakeEventQueuePublisher
    {
        public static event Action<CameraShakeSource> EventPublished;

        public static void PublishEvent(CameraShakeSource source)
        {
            Action<CameraShakeSource> handlers = EventPublished;
            if (handlers != null)
            {
                handlers(source);
            }
        }
    }
}
