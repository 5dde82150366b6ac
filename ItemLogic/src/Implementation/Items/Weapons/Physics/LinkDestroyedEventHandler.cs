/*
 * Signature for handlers of link destruction events, receiving the sender and link arguments.
 */
namespace ItemLogic.Implementation.Items.Weapons.Physics
{
    public delegate void LinkDestroyedEventHandler (object sender, LinkDestroyedEventHandlerArgs args); 
}
