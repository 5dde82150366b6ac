/*
 * Adds no members and takes all behavior from RigidbodyBasedWeapon.
 */
using ItemLogic.Implementation.Items.Weapons.Base;

namespace ItemLogic.Implementation.Items.Weapons
{
    public class GrenadeLauncher : RigidbodyBasedWeapon
    {
        
    }
}
