using System;
using Inventory.ItemTypes;

namespace Inventory.Exceptions
{
    /// <summary>
    /// Thrown when an item that cannot be used is used.
    /// </summary>
    public class ItemIsNotUsableException : Exception
    {
        public ItemIsNotUsableException(IItem item, string message)
            : base(message)
        {
            Item = item;
        }

        public IItem Item { get; private set; }
    }
}
