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

        GameObject GameObjectReference { get; }

        string ItemName { get; }

        /// <summary>
        /// <c>true</c> if the inventory keeps several items of this name.
        /// </summary>
        bool StackAble { get; }

        #endregion

        #region Methods

        void OnItemAddedToInventory();

        void UseItem(IItemUsageArgs args);

        #endregion
    }
}
