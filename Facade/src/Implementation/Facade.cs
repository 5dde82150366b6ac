/*
 * Builds every game module around one shared event bus and passes the editor scripts' calls on to
 * them. The rebuild in Instance relies on Unity's object check on _config, which turns false once
 * the config's scene is unloaded. The constructor gives the same CommunicationComponent to every
 * module, so their events meet on one bus. All other members forward to the controls, character,
 * inventory, bus or item modules.
 */
using System.Collections.Generic;
using AILogic.Implementation;
using CharacterLogic.Implementation;
using CharacterLogic.Interface;
using Communication.Implementation;
using Communication.Implementation.Communication;
using Communication.Interface;
using ControlsLogic.Implementation;
using Inventory;
using Inventory.ItemTypes;
using ItemLogic.Implementation;
using ItemLogic.Interface.Controls.Weapons;
using ItemLogic.Interface.EventArguments;
using Level.Implementation;
using ProjectileLogic.Implementation;
using UnityAdapter.Args;
using UnityEngine;

namespace Facade.Implementation
{
    /// <summary>
    /// The one entry point of the editor scripts: built on first use from the scene's
    /// ApplicationCoreConfig, and built anew once that config is gone (a new scene).
    /// </summary>
    public class Facade : IWeaponControls
    {
        #region Variables and Properties

        private static Facade _instance;

        private readonly AILogicComponent _aiLogic;
        private readonly ICharacterLogic _characterLogic;
        private readonly ICommunication _communication;
        private readonly ApplicationCoreConfig _config;
        private readonly ControlsComponent _controls;
        private readonly IInventory _inventory;
        private readonly ItemLogicComponent _itemLogic;
        private readonly LevelComponent _level;
        private readonly ProjectileLogicComponent _projectileLogic;

        public static Facade Instance
        {
            get
            {
                // A UnityEngine.Object tests false when destroyed as well as when null. While
                // FindObjectOfType finds no config, _config stays null, so a new Facade is built
                // on every access.
                if (_instance == null || !_instance._config)
                {
                    // Each rebuild makes a new bus. Listeners that subscribed through the old
                    // Facade do not hear events from the new one.
                    _instance = new Facade(Object.FindObjectOfType<ApplicationCoreConfig>());
                }

                return _instance;
            }
        }

        public ICharacter PlayerCharacterInstance
        {
            // Nothing is cached here; each read asks the character module.
            get { return _characterLogic.PlayerCharacterInstance; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The listeners (inventory, weapon controls, projectiles) exist before anything spawns.
        /// </summary>
        private Facade(ApplicationCoreConfig config)
        {
            _config = config;
            // The bus comes first because every module below takes it.
            _communication = new CommunicationComponent();
            // Each constructor takes modules built above it. Inventory comes before item logic and
            // level. Character logic comes before item logic, controls, level and AI. Controls
            // come before level, so reordering these lines would pass unbuilt fields.
            _inventory = new InventoryComponent(_communication);
            _characterLogic = new CharacterLogicComponent(_communication, config);
            _itemLogic = new ItemLogicComponent(config, _communication, _inventory, _characterLogic);
            _projectileLogic = new ProjectileLogicComponent(config, _communication);
            // This constructor clones the camera prefab, so each Facade build adds a camera to the
            // scene.
            _controls = new ControlsComponent(_communication, _characterLogic, config);
            _level = new LevelComponent(_inventory, _communication, _characterLogic, _controls, config);
            _aiLogic = new AILogicComponent(_characterLogic, _communication, config);
        }

        #endregion

        #region Character and Controls

        public void CameraFollowTarget(Transform target)
        {
            _controls.CameraFollowTarget(target);
        }

        public void Jump(JumpArgs args)
        {
            // This goes through the controls instead of the character so that "JumpInput" is
            // broadcast as well.
            _controls.Jump(args);
        }

        public void RespawnPlayerCharacter(Vector3 position)
        {
            _characterLogic.RespawnPlayerCharacter(position);
        }

        public void SpawnNewPlayerCharacter()
        {
            _characterLogic.SpawnNewPlayerCharacter();
        }

        public void SpawnNewPlayerCharacter(Vector3 position)
        {
            _characterLogic.SpawnNewPlayerCharacter(position);
        }

        public void StartMoveLeft()
        {
            _controls.StartMoveLeft();
        }

        public void StartMoveRight()
        {
            _controls.StartMoveRight();
        }

        public void StopMoving()
        {
            _controls.StopMoving();
        }

        #endregion

        #region Inventory and Communication

        public IItem GetItem(string itemName)
        {
            // Returns null, not an exception, when no item of that name is held.
            return _inventory.GetItem(itemName);
        }

        public void SubscribeToEvent<T>(string eventName, EventListener<T> listener)
        {
            // The listener lives on the current Facade's bus. After a rebuild it has to subscribe
            // again through the new Instance.
            _communication.SubscribeToEvent(eventName, listener);
        }

        public void UnSubscribeFromEvent<T>(string eventName, EventListener<T> listener)
        {
            // T must match the type used when subscribing, because the bus compares argument types
            // as well as delegates.
            _communication.UnSubscribeFromEvent(eventName, listener);
        }

        #endregion

        #region IWeaponControls

        public IWeapon ActiveWeapon => _itemLogic.ActiveWeapon;

        public IList<IWeapon> WeaponsInInventory => _itemLogic.WeaponsInInventory;

        public void AddAmmoToWeapon(string weaponName, int amount)
        {
            _itemLogic.AddAmmoToWeapon(weaponName, amount);
        }

        public void AddAmmoToWeapon(IWeapon weapon, int amount)
        {
            _itemLogic.AddAmmoToWeapon(weapon, amount);
        }

        public void SelectNextWeapon()
        {
            _itemLogic.SelectNextWeapon();
        }

        public void SelectPreviousWeapon()
        {
            _itemLogic.SelectPreviousWeapon();
        }

        public void SelectWeapon(string weaponName)
        {
            _itemLogic.SelectWeapon(weaponName);
        }

        public void SelectWeapon(IWeapon weapon)
        {
            _itemLogic.SelectWeapon(weapon);
        }

        /// <summary>
        /// The arguments are passed through unchanged; the item module decides how to use them.
        /// </summary>
        public void UseCurrentWeapon(IWeaponUsageArgs e)
        {
            _itemLogic.UseCurrentWeapon(e);
        }

        public bool WeaponContainedInInventory(string weaponName)
            => _itemLogic.WeaponContainedInInventory(weaponName);

        public bool WeaponContainedInInventory(IWeapon weapon)
            => _itemLogic.WeaponContainedInInventory(weapon);

        #endregion
    }
}
