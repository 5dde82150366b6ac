/*
 * Each shot spawns one projectile prefab through PrefabCache, placed at an offset from the weapon
 * and rotated like the weapon. Ammo checks, recoil, muzzle effect, sound and the recovery timer
 * come from Weapon, in the same order the raycast weapon uses.
 */
namespace ItemLogic.Implementation.Items.Weapons.Base
{
    using PrefabCache;
    using UnityEngine;

    public abstract class RigidbodyBasedWeapon : Weapon
    {
        /// <summary>
        /// Prefab for the projectile that will be spawned
        /// </summary>
        [SerializeField]
        protected ReusablePrefab CfgProjectilePrefab;

        /// <summary>
        /// Specifies the relative spawn position for the projectile.
        /// </summary>
        [SerializeField]
        protected Vector3 CfgRelativeProjectileSpawnPosition;

        protected override void FireProjectile()
        {
            if (this.RequiresAmmo)
            {
                // At zero ammo the shot is skipped entirely, so no recoil, effects, sound or
                // recovery timer run.
                if (this.Ammo <= 0)
                {
                    return;
                }

                this.RemoveAmmo(1);
            }

            // The local offset is turned into world space, so (0,0,1) spawns one unit along the
            // weapon's forward axis.
            PrefabCache.Instance.Instantiate(
                this.CfgProjectilePrefab,
                this.transform.position + this.transform.TransformDirection(this.CfgRelativeProjectileSpawnPosition),
                this.transform.rotation);

            this.RecoilEffect();

            this.FireingEffect(this.CfgMuzzleFlashPosition.position, this.CfgMuzzleFlashPosition.rotation);

            this.PlayFireSound();

            this.StartWeaponRecoveryTimer();
        }
    }
}
