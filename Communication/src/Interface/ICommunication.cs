using Communication.Implementation;

namespace Communication.Interface
{
    /// <summary>
    /// Event bus: listeners subscribe to an event name and receive the arguments broadcast under it.
    /// </summary>
    public interface ICommunication
    {
        void SubscribeToEvent<T>(string eventName, EventListener<T> listener);

        void UnSubscribeFromEvent<T>(string eventName, EventListener<T> listener);

        void BroadcastEvent<T>(string eventName, T args);
    }
}
