namespace ItemLogic.Implementation.Items.Weapons.Physics
{
    /// <summary>
    /// Event arguments for the destruction of a ropelink
    /// </summary>
    public class LinkDestroyedEventHandlerArgs
    {
    }
}
