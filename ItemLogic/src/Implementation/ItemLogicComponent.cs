using CharacterLogic.Interface;
using Communication.Interface;
using Inventory;
using Inventory.ItemTypes;
using System.Collections.Generic;
using ItemLogic.Interface;
using ItemLogic.Interface.Controls.Weapons;
using ItemLogic.Interface.EventArguments;
using UnityAdapter.Args;

namespace ItemLogic.Implementation
{

    /// <summary>
    /// This class is the heart of the item and weapon logic
    /// It acts as a wrapper for all weapons, the inventory
    /// as well as the current character logic 
    ///
    /// NOTE: Use this class over IWeaponControls to comply OCP
    /// </summary>
    public class ItemLogicComponent : IItemLogic, IWeaponControls
    {

        #region Members

        /// <summary>
        /// Use case implementation, base wrapper for all interactions of this component
        /// </summary>
        private readonly ItemLogicUseCase itemLogicUseCase;

        #endregion
        
        #region Constructors

        /// <summary>
        /// Constructory of this class
        /// </summary>
        /// <param name="config"> Applciation core config </param>
        /// <param name="communication"> Communication object </param>
        /// <param name="inventory"> Inventory object </param>
        /// <param name="characterLogic"> Character logic object </param>
        public ItemLogicComponent(ApplicationCoreConfig config, ICommunication communication, IInventory inventory, ICharacterLogic characterLogic)
        {
            // All calls are forwarded to one use-case object, which also fills the static
            // component properties.
            this.itemLogicUseCase = new ItemLogicUseCase(config, communication, inventory, characterLogic);
        }

        #endregion

        #region Methods and Properties
        
        
        /// <summary>
        /// Primary weapon of the player character
        /// </summary>
        public IWeapon ActiveWeapon => this.itemLogicUseCase.ActiveWeapon;

        /// <summary>
        /// All weapons which are currently stored in the linked inventory
        /// </summary>
        public IList<IWeapon> WeaponsInInventory => this.itemLogicUseCase.WeaponsInInventory;

        public void AddAmmoToWeapon(string weaponName, int amount)
        {
            this.itemLogicUseCase.AddAmmoToWeapon(weaponName, amount);
        }

        public void AddAmmoToWeapon(IWeapon weapon, int amount)
        {
            this.itemLogicUseCase.AddAmmoToWeapon(weapon, amount);
        }

        public void SelectNextWeapon()
        {
            this.itemLogicUseCase.SelectNextWeapon();
        }

        public void SelectPreviousWeapon()
        {
            this.itemLogicUseCase.SelectPreviousWeapon();
        }

        public void SelectWeapon(string weaponName)
        {
            this.itemLogicUseCase.SelectWeapon(weaponName);
        }

        public void SelectWeapon(IWeapon weapon)
        {
            this.itemLogicUseCase.SelectWeapon(weapon);
        }

        public void UseCurrentWeapon(IWeaponUsageArgs e)
        {
            this.itemLogicUseCase.UseCurrentWeapon(e);
        }

        public bool WeaponContainedInInventory(string weaponName)
            => this.itemLogicUseCase.WeaponContainedInInventory(weaponName);

        public bool WeaponContainedInInventory(IWeapon weapon)
            => this.itemLogicUseCase.WeaponContainedInInventory(weapon);


        #endregion

    }
}
