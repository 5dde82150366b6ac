/*
 * Empty argument type passed when a character instance is destroyed.
 */
namespace CharacterLogic.Interface.Args
{
    public class CharacterInstanceDestroyedEventHandlerArgs
    {
    }
}
