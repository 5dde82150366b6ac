using System;
using System.Collections.Generic;
using Inventory.ItemTypes;

namespace Inventory.Args
{
    /// <summary>
    /// Arguments of the "InventoryContentChanged" event: the items just stored.
    /// </summary>
    public class InventoryContentChangedEventArgs : EventArgs
    {
        public InventoryContentChangedEventArgs(IEnumerable<IItem> addedItems)
        {
            AddedItems = new List<IItem>(addedItems);
        }

        public IList<IItem> AddedItems { get; private set; }
    }
}
