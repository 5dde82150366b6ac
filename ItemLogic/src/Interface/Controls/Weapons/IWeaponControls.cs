/*
 * Contract for handling the weapons a holder carries: the active weapon, the inventory list, ammo
 * top-ups and selection. Most operations come in pairs that take either a weapon name or an
 * instance.
 */
using System.Collections.Generic;
using ItemLogic.Interface.EventArguments;
using Communication.Interface;
using Inventory.ItemTypes;
using ItemLogic.Implementation.Items.Weapons;

namespace ItemLogic.Interface.Controls.Weapons
{
    public interface IWeaponControls
    {
        IWeapon ActiveWeapon { get; }
        IList<IWeapon> WeaponsInInventory { get; }

        void AddAmmoToWeapon (string weaponName, int amount);
        void AddAmmoToWeapon (IWeapon weapon, int amount);
        void SelectNextWeapon ();
        void SelectPreviousWeapon ();
        void SelectWeapon (string weaponName);
        void SelectWeapon (IWeapon weapon);
        /// <summary>
        /// The args carry a FireingState, so begin and end of firing arrive as separate calls.
        /// </summary>
        void UseCurrentWeapon (IWeaponUsageArgs e);
        bool WeaponContainedInInventory(string weaponName);
        bool WeaponContainedInInventory (IWeapon weapon);
    }
}
