using CharacterLogic.Interface;
using Communication.Implementation.Communication;
using Communication.Interface;
using Inventory;
using Inventory.Args;
using Inventory.ItemTypes;
using System.Collections.Generic;
using ItemLogic.Implementation.Controls;
using ItemLogic.Interface;
using ItemLogic.Interface.Controls.Weapons;
using ItemLogic.Interface.EventArguments;
using UnityAdapter.Args;


namespace ItemLogic.Implementation
{
    /// <summary>
    /// Forwards every weapon call to one WeaponControls instance and publishes the shared
    /// components through static properties.
    /// </summary>
    internal class ItemLogicUseCase : IItemLogic, IWeaponControls
    {

        #region Members

        /// <summary>
        /// Applciation core configuration
        /// </summary>
        private static ApplicationCoreConfig applicationCoreConfig;


        /// <summary>
        /// Weapon controls instance
        /// </summary>
        private readonly WeaponControls weaponControls;

        #endregion

        #region Properties


        /// <summary>
        /// Character logic component
        /// </summary>
        public static ICharacterLogic CharacterLogicComponent { get; private set; }

        /// <summary>
        /// Communication component
        /// </summary>
        public static ICommunication CommunicationComponent { get; private set; }

        /// <summary>
        /// Reference to the current instance of this class
        /// </summary>
        public static IItemLogic Instance { get; private set; }
        
        /// <summary>
        /// Inventory component
        /// </summary>
        public static IInventory InventoryComponent { get; private set; }

        /// <summary>
        /// Character controllable by the player
        /// </summary>
        public static ICharacter PlayerCharacterInstance => CharacterLogicComponent.PlayerCharacterInstance;

        /// <summary>
        /// Tag of the player
        /// </summary>
        public static string PlayerTag => applicationCoreConfig.CfgPlayerTag;
        
        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is called once at application start, it is used to
        /// initialize all components operating within this.
        /// </summary>
        /// <param name="applicationCoreConfig"> Loaded core configuration </param>
        /// <param name="communication"> Communication component </param>
        /// <param name="inventory"> Inventory component </param>
        /// <param name="characterLogic"> Character logic component </param>
        public ItemLogicUseCase(ApplicationCoreConfig applicationCoreConfig, ICommunication communication, IInventory inventory, ICharacterLogic characterLogic)
        {
            // The static values are overwritten by each construction, so the last instance built
            // wins and Instance always points to it.
            ItemLogicUseCase.applicationCoreConfig = applicationCoreConfig;
            CommunicationComponent = communication;
            InventoryComponent = inventory;
            CharacterLogicComponent = characterLogic;
            // WeaponControls subscribes to inventory and character events here, so each
            // construction adds one more set of subscriptions.
            this.weaponControls = new WeaponControls(inventory, communication, characterLogic);
            Instance = this;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Primary weapon of the player character
        /// </summary>
        public IWeapon ActiveWeapon => this.weaponControls.ActiveWeapon;

        /// <summary>
        /// All weapons which are currently stored in the linked inventory
        /// </summary>
        public IList<IWeapon> WeaponsInInventory => this.weaponControls.WeaponsInInventory;

        public void AddAmmoToWeapon(string weaponName, int amount)
        {
            this.weaponControls.AddAmmoToWeapon(weaponName, amount);
        }

        public void AddAmmoToWeapon(IWeapon weapon, int amount)
        {
            this.weaponControls.AddAmmoToWeapon(weapon, amount);
        }

        public void SelectNextWeapon()
        {
            this.weaponControls.SelectNextWeapon();
        }

        public void SelectPreviousWeapon()
        {
            this.weaponControls.SelectPreviousWeapon();
        }

        public void SelectWeapon(string weaponName)
        {
            this.weaponControls.SelectWeapon(weaponName);
        }

        public void SelectWeapon(IWeapon weapon)
        {
            this.weaponControls.SelectWeapon(weapon);
        }

        public void UseCurrentWeapon(IWeaponUsageArgs e)
        {
            this.weaponControls.UseCurrentWeapon(e);
        }

        public bool WeaponContainedInInventory(string weaponName)
            => this.weaponControls.WeaponContainedInInventory(weaponName);

        public bool WeaponContainedInInventory(IWeapon weapon)
            => this.weaponControls.WeaponContainedInInventory(weapon);

        #endregion
    }
}
