namespace ItemLogic.Implementation.Items.Keys.Base
{
    using Items.Base;

    /// <summary>
    /// Keys are the metaphorical items. They are explicit to touch parts of the map and allow the player to complete the level.
    /// </summary>
    public class Key : Item
    {
    }
}
