namespace Inventory.Args
{
    /// <summary>
    /// Marks the arguments of an item's use; each item type casts them to its own kind.
    /// </summary>
    public interface IItemUsageArgs
    {
    }
}
