namespace Inventory.ItemTypes
{
    /// <summary>
    /// An item that fires; it may use ammunition.
    /// </summary>
    public interface IWeapon : IItem
    {
        #region Properties

        int Ammo { get; }

        bool RequiresAmmo { get; }

        #endregion

        #region Methods

        void AddAmmo(int amount);

        /// <summary>
        /// Makes this the active weapon.
        /// </summary>
        void SelectWeapon();

        #endregion
    }
}
