using System;
using System.Collections.Generic;
using System.Linq;
using Inventory;
using Inventory.ItemTypes;
using Inventory.Args;
using Inventory.Exceptions;
using CharacterLogic.Interface;
using CharacterLogic.Interface.Args;
using Communication.Implementation.Communication;
using Communication.Interface;
using UnityEngine;
using ItemLogic.Interface.Controls.Weapons;
using ItemLogic.Interface.EventArguments;

namespace ItemLogic.Implementation.Controls
{

    /// <summary>
    /// An instance of this class can be used to control in-game weapon behavior
    /// </summary>
    public class WeaponControls : IWeaponControls
    {

        #region Members

        /// <summary>
        /// The character logic component.
        /// Used to create or destroy characters, and
        /// (un-)select them as controllable player character.
        /// </summary>
        private readonly ICharacterLogic _characterLogic;

        /// <summary>
        /// The communication component.
        /// Used to provide an event-based communication
        /// with other components
        /// </summary>
        private readonly ICommunication _communication;

        /// <summary>
        /// The currently used inventory.
        /// Used to add weapons to and remove weapons from
        /// the inventory
        /// </summary>
        private readonly IInventory _inventory;

        /// <summary>
        /// The currently selected weapon
        /// NOTE: This might not always be the same as
        /// weaponsInInventory[indexOfSelectedWeapon]
        /// since that list is updated lazy on request.
        /// That means that indexOfSelectedWeapon might be
        /// out of date with respect to the items in the inventory.
        /// This value is only update if the correct weapon type is forwarded
        /// form the provided events.
        /// </summary>
        private IWeapon _currentlySelectedWeapon;

        /// <summary>
        /// Index of the selected weapon.
        /// Used to increase or decrease the selected
        /// weapon index within this components list
        /// of weapons in the inventory
        /// </summary>
        private int _indexOfSelectedWeapon;

        /// <summary>
        /// Dirty-Flag implementing a lazy approach to all weapons in the
        /// current inventory. 
        /// We should not query every time a gun is switched, since this might hit
        /// the performance, and it is kind of unneccessary to do all the time.
        /// - So we do it lazy, and only if we need it.
        /// </summary>
        private bool _inventoryContentChanged = true;

        /// <summary>
        /// A collection of all weapons which are currently contained in the inventory,
        /// used to control behavior in THIS class only.
        /// NOTE: this should not be used by any other class, because the usual rule still applies
        /// A single copy of an object that is concerned with the memory but must be same for all instances.
        /// This fact is extremely important as we have a lot of different objects which hold references to the
        /// weapons. The weapons themselves do not know when they are removed from the inventory, and they may throw
        /// a NullReferenceException if we have a memory leak.
        /// </summary>
        private IList<IWeapon> _weaponsInInventory;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a new instance of this class
        /// </summary>
        /// <param name="inventoryComponent"> Reference to the inventory component </param>
        /// <param name="communicationComponent"> Reference to the communication component </param>
        /// <param name="characterLogic"> Reference to the character logic component </param>
        public WeaponControls(IInventory inventoryComponent, ICommunication communicationComponent, ICharacterLogic characterLogic)
        {
            _characterLogic = characterLogic;
            _inventory = inventoryComponent;
            _communication = communicationComponent;

            //Setup event subscriptions
            _communication.SubscribeToEvent<InventoryContentChangedEventArgs>(
                "InventoryContentChanged",
                InventoryContentChangedEventHandler
                );
            _communication.SubscribeToEvent<CharacterKilledEventArgs>(
                "PlayerCharacterKilled",
                OnCharacterKilled
                );
            _communication.SubscribeToEvent<CharacterRespawnedEventArgs>(
                "PlayerCharacterRespawned",
                OnCharacterRespawned
                );
        }

        
        #endregion

        #region Methods and Properties

        /// <summary>
        /// Primary weapon of the player character
        /// </summary>
        public IWeapon ActiveWeapon => _currentlySelectedWeapon;

        /// <summary>
        /// All weapons which are currently stored in the linked inventory
        /// </summary>
        public IList<IWeapon> WeaponsInInventory
        {
            get
            {

                //If the list of Weapons contained in the inventory is out of date, update it.
                if(_inventoryContentChanged)
                {
                    // The flag is cleared before the query; if the query throws, the old list
                    // stays cached until the next content change.
                    _inventoryContentChanged = false;

                    //Get all weapons in the inventory and sort them alphabetically
                    _weaponsInInventory = _inventory.GetItemsOfType<IWeapon>().OrderBy(x => x.ItemName).ToList();

                    //Ensure the selected weapon still holds the right item
                    //if there is one selected
                    if(_currentlySelectedWeapon as UnityEngine.Object)
                    { 
                        // IndexOf returns -1 if the remembered weapon has left the inventory;
                        // SelectNextWeapon then wraps to 0 and SelectPreviousWeapon to the last
                        // weapon, so neither step goes out of range.
                        _indexOfSelectedWeapon = _weaponsInInventory.IndexOf(_currentlySelectedWeapon);
                    }
                    else
                    {
                        //In case no weapons are in the inventory at all
                        _indexOfSelectedWeapon = 0;
                    }
                }

                return _weaponsInInventory;
            }
        }

        /// <summary>
        /// Determines whether the weapons are usable
        /// This should automatically be the case, only when
        /// a character is controllable by the player.
        /// NOTE: Respawn scenario is handled separately by the 
        /// SelectWeapon functions, which are called upon respawn
        /// </summary>
        private bool PlayerCharacterAlive => _characterLogic.PlayerCharacterAlive;

        public void AddAmmoToWeapon(string weaponName, int amount)
        {
           
            // SingleOrDefault throws InvalidOperationException if two weapons share the name, and
            // that is not caught here.
            IWeapon weapon = WeaponsInInventory.SingleOrDefault(x => x.ItemName == weaponName);
            
            if(weapon != null)
            {
                weapon.AddAmmo(amount);
            }
            else
            {
                //Try again with updated list
                //During this execution, this is the only time the list
                //is not updated lazy!
                _inventoryContentChanged = true;
                // The cached list may predate an addition whose change event has not arrived yet,
                // so one forced refresh is tried before failing.
                weapon = WeaponsInInventory.SingleOrDefault(x => x.ItemName == weaponName);
                
                if (weapon != null)
                {
                    weapon.AddAmmo(amount);
                }
                else
                {

                    //weapon is not contained in inventory,
                    //and thus ammo cannot be added
                    throw new ItemNotContainedInInventoryException(
                        $"The weapon {weaponName} is not contained in the inventory.");

                }
            }

        }

        public void AddAmmoToWeapon(IWeapon weapon, int amount)
        {
            this.AddAmmoToWeapon(weapon.ItemName, amount);
        }

        public void SelectNextWeapon()
        {

            //if there are no Weapons, skip
            if (WeaponsInInventory.Count == 0)
            {
                return;
            }

            if (!PlayerCharacterAlive)
            {
                //Wait until character is respawned
                return;
            }

            // Wraps forward, for example index 2 of 3 weapons goes to 0; an index of -1 left by a
            // vanished weapon becomes 0.
            _indexOfSelectedWeapon = (_indexOfSelectedWeapon + 1) % WeaponsInInventory.Count;
            WeaponsInInventory[_indexOfSelectedWeapon].SelectWeapon();
            _currentlySelectedWeapon = WeaponsInInventory[_indexOfSelectedWeapon];

        }

        public void SelectPreviousWeapon()
        {

            //if there are no Weapons, skip
            if (WeaponsInInventory.Count == 0)
            {
                return;
            }

            if (!PlayerCharacterAlive)
            {
                //wait until character is respawned
                return;
            }

            //Handle underflow
            if ((_indexOfSelectedWeapon - 1) < 0) {
                _indexOfSelectedWeapon = WeaponsInInventory.Count - 1;
            }
            else
            {
                _indexOfSelectedWeapon--;
            }
            
            WeaponsInInventory[_indexOfSelectedWeapon].SelectWeapon();
            _currentlySelectedWeapon = WeaponsInInventory[_indexOfSelectedWeapon];

        }

        public void SelectWeapon(string weaponName)
        {

            if (!PlayerCharacterAlive)
            {
                //wait until character is respawned
                return;
            }

            try
            {
                //Try to find the weapons and instantly forward it
                //to the playeranimationcontroller to ensure correct animation
                SelectWeapon(WeaponsInInventory.Single(x => x.ItemName.Equals(weaponName)));
            }
            catch(InvalidOperationException)
            {
                //most likely because no weapon could be found with the given 'weaponname'
                throw new ArgumentException(
                    string.Format(
                        "The weapon with the given name {0}, is either not contained in the inventory, or included more than once.",
                        weaponName),
                    nameof(weaponName));
            }
        }

        public void SelectWeapon(IWeapon weapon)
        {

            if (!PlayerCharacterAlive)
            {
                //wait until character is respawned
                return;
            }

            // A weapon that is not in the list gives index -1 and is not selected.
            _indexOfSelectedWeapon = WeaponsInInventory.IndexOf(weapon);
            if (_indexOfSelectedWeapon < 0)
            {
                return;
            }

            weapon.SelectWeapon();
            // The selection is taken from the list rather than the argument, so the stored weapon
            // always matches the index.
            _currentlySelectedWeapon = WeaponsInInventory[_indexOfSelectedWeapon];

        }

        public void UseCurrentWeapon(IWeaponUsageArgs e)
        {
            if (!PlayerCharacterAlive)
            {
                //wait until character is respawned
                return;
            }

            if (_currentlySelectedWeapon as UnityEngine.Object)
            {
                //if the player has a weapon, use it
                _currentlySelectedWeapon.UseItem(e);
            }
        }

        public bool WeaponContainedInInventory(string weaponName)
            => WeaponsInInventory.DefaultIfEmpty(null).SingleOrDefault(x => x != null && x.ItemName == weaponName) != null;

        public bool WeaponContainedInInventory(IWeapon weapon)
            => this.WeaponContainedInInventory(weapon.ItemName);

        #endregion

        #region Event subscribers

        /// <summary>
        /// This method is an event handler acting if the content of the inventory
        /// does change
        /// </summary>
        /// <param name="e"> Event arguments </param>
        private void InventoryContentChangedEventHandler(InventoryContentChangedEventArgs e)
        {

            //If this is subscribed, the thing should automatically know that something 
            //changed.
            _inventoryContentChanged = true;

            //If the player does not have a gun and adds one to its inventory,
            // -- select that gun --
            if (_currentlySelectedWeapon == null)
            {
                
                // Only the first added weapon is auto-selected, and only while nothing is selected
                // yet.
                IWeapon selectedWeapon = e.AddedItems
                                          .DefaultIfEmpty(null)
                                          .FirstOrDefault(x => x is IWeapon) as IWeapon;

                if (selectedWeapon != null)
                {
                    //if there is a weapon included in the added items, select it
                    this.SelectWeapon(selectedWeapon);
                }
                
            }
            
        }

        /// <summary>
        /// This method is an event handler acting on the
        /// character killed event
        /// </summary>
        /// <param name="args"> Event arguments </param>
        private void OnCharacterKilled(CharacterKilledEventArgs args)
        {
        }

        /// <summary>
        /// This method is an event handler acting on the
        /// character respawned event
        /// </summary>
        /// <param name="args"> Event arguments </param>
        private void OnCharacterRespawned(CharacterRespawnedEventArgs args)
        {

            //Just reequip the weapon, if we still have a weapon
            if(_currentlySelectedWeapon != null)
            {
                // The weapon is selected again after respawn because selection calls are ignored
                // while the player character is dead.
                SelectWeapon(_currentlySelectedWeapon);
            }
            
        }

        #endregion
    }
}
