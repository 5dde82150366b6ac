using System.Collections.Generic;
using Inventory.ItemTypes;

namespace Inventory
{
    /// <summary>
    /// The items the player holds.
    /// </summary>
    public interface IInventory
    {
        /// <summary>
        /// The held items of type T, in the order they were stored.
        /// </summary>
        IEnumerable<T> GetItemsOfType<T>();

        /// <summary>
        /// The first held item of that name, or null.
        /// </summary>
        IItem GetItem(string name);
    }
}
