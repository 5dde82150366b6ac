using ZeroTypes.Enums;

namespace Inventory.ItemTypes
{
    /// <summary>
    /// An item that fires; it may use ammunition.
    /// </summary>
    public interface IWeapon : IItem
    {
        #region Properties

        int Ammo { get; }

        WeaponFireingMode Mode { get; set; }

        float Recoil { get; }

        bool RequiresAmmo { get; }

        #endregion

        #region Methods

        void AddAmmo(int amount);

        void CycleFireingMode();

        void RemoveAmmo(int amount);

        /// <summary>
        /// Makes this the active weapon.
        /// </summary>
        void SelectWeapon();

        #endregion
    }
}
