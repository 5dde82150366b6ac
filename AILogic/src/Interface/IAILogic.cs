namespace AILogic.Interface
{
    /// <summary>
    /// The AI module (flying enemies); it offers no calls of its own.
    /// </summary>
    public interface IAILogic
    {
    }
}
