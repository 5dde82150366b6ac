using System.Collections.Generic;
using System.Linq;
using Communication.Interface;
using Inventory.Args;
using Inventory.ItemTypes;

namespace Inventory
{
    /// <summary>
    /// The inventory. On "AddItem" it stores the item (one per name unless the item is StackAble),
    /// tells the item OnItemAddedToInventory (also when not stored, so a second weapon of a name
    /// can hand its ammo to the held one) and broadcasts "InventoryContentChanged" with what it
    /// stored.
    /// </summary>
    public class InventoryComponent : IInventory
    {
        #region Members

        private readonly ICommunication _communication;

        private readonly List<IItem> _items = new List<IItem>();

        #endregion

        #region Constructors

        public InventoryComponent(ICommunication communication)
        {
            _communication = communication;
            _communication.SubscribeToEvent<AddItemEventArgs>("AddItem", OnAddItem);
        }

        #endregion

        #region Implementation of IInventory

        public IEnumerable<T> GetItemsOfType<T>()
        {
            return _items.OfType<T>().ToList();
        }

        public IItem GetItem(string name)
        {
            return _items.FirstOrDefault(x => x.ItemName == name);
        }

        #endregion

        #region Event handlers

        private void OnAddItem(AddItemEventArgs args)
        {
            IItem item = args.Item;
            List<IItem> addedItems = new List<IItem>();

            if (item.StackAble || GetItem(item.ItemName) == null)
            {
                _items.Add(item);
                addedItems.Add(item);
            }

            item.OnItemAddedToInventory();

            if (addedItems.Count > 0)
            {
                _communication.BroadcastEvent("InventoryContentChanged", new InventoryContentChangedEventArgs(addedItems));
            }
        }

        #endregion
    }
}
