/*
 * Adds no members and takes all behavior from RaycastBasedWeapon.
 */
using ItemLogic.Implementation.Items.Weapons.Base;

namespace ItemLogic.Implementation.Items.Weapons
{
    public class Shotgun : RaycastBasedWeapon
    {
        
    }
}
