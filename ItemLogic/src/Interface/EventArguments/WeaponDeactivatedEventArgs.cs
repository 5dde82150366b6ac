/*
 * Event data naming the weapon that was deactivated. The weapon is set once in the constructor and
 * can only be read afterwards.
 */
using System;
using Inventory.ItemTypes;

namespace ItemLogic.Interface.EventArguments
{
    public class WeaponDeactivatedEventArgs : EventArgs
    {
        public WeaponDeactivatedEventArgs(IWeapon deactivatedWeapon)
        {
            DeactivatedWeapon = deactivatedWeapon;
        }

        public IWeapon DeactivatedWeapon { get; private set; }
    }
}
