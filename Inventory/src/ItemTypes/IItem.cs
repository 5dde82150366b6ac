using Inventory.Args;
using UnityEngine;

namespace Inventory.ItemTypes
{
    /// <summary>
    /// Something the player can pick up and keep in the inventory.
    /// </summary>
    public interface IItem
    {
        #region Properties

        bool Consumable { get; }

        GameObject GameObjectReference { get; }

        string ItemName { get; }

        IItem PrefabReference { get; }

        bool ShowInInventory { get; }

        /// <summary>
        /// <c>true</c> if the inventory keeps several items of this name.
        /// </summary>
        bool StackAble { get; }

        bool UseAble { get; }

        #endregion

        #region Methods

        void OnItemAddedToInventory();

        void OnItemRemovedFromInventory();

        void UseItem(IItemUsageArgs args);

        #endregion
    }
}
