using System;

namespace Inventory.Exceptions
{
    /// <summary>
    /// Thrown when an item is asked for that the inventory does not hold.
    /// </summary>
    public class ItemNotContainedInInventoryException : Exception
    {
        public ItemNotContainedInInventoryException(string message)
            : base(message)
        {
        }
    }
}
