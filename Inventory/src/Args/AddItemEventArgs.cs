using System;
using Inventory.ItemTypes;

namespace Inventory.Args
{
    /// <summary>
    /// Arguments of the "AddItem" event: the item picked up.
    /// </summary>
    public class AddItemEventArgs : EventArgs
    {
        public AddItemEventArgs(IItem item)
        {
            Item = item;
        }

        public IItem Item { get; private set; }
    }
}
