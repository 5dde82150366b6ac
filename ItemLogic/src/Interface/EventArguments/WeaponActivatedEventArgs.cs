/*
 * Event data naming the weapon that became active. The weapon is set once in the constructor and
 * can only be read afterwards.
 */
using System;
using Inventory.ItemTypes;

namespace ItemLogic.Interface.EventArguments
{
    public class WeaponActivatedEventArgs : EventArgs
    {
        public WeaponActivatedEventArgs(IWeapon activatedWeapon)
        {
            ActivatedWeapon = activatedWeapon;
        }

        public IWeapon ActivatedWeapon { get; private set; }
    }
}
