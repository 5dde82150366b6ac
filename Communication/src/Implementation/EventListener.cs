namespace Communication.Implementation
{
    /// <summary>
    /// A listener of bus events whose arguments are of type T.
    /// </summary>
    public delegate void EventListener<T>(T args);
}
