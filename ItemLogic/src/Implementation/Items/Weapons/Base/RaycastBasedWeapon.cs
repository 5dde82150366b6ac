namespace ItemLogic.Implementation.Items.Weapons.Base
{
    using PrefabCache;
    using ProjectileLogic.Implementation.Projectiles.Base;
    using ProjectileLogic.Implementation.Projectiles.RaycastBased.Base;
    using UnityEngine;

    /// <summary>
    /// Hit-scan weapon: each projectile is placed from a raycast, so the hit is known the moment it
    /// is fired.
    /// </summary>
    public abstract class RaycastBasedWeapon : Weapon
    {
        /// <summary>
        /// The amout of projecitles fired per click. ==> The more projectile the wider the weapon fanns out.
        /// </summary>
        [SerializeField]
        protected int CfgAmountOfProjectilesPerShot = 1;

        /// <summary>
        /// Specifies the layers considered for the raycast.
        /// </summary>
        [SerializeField]
        protected LayerMask CfgConsideredLayers;

        /// <summary>
        /// The prefab for the spawned projectile.
        /// </summary>
        [SerializeField]
        protected RaycastProjectile CfgProjectile;

        /// <summary>
        /// Specifies the relative spawn position for the projectile.
        /// </summary>
        [SerializeField]
        protected Vector3 CfgRelativeProjectileSpawnPosition;

        /// <summary>
        /// The range of this weapon in units.
        /// </summary>
        [SerializeField]
        protected float CfgWeaponRange = 10f;

        /// <summary>
        /// Defines the weapon spread ==> The more spread the wider the fire.
        /// </summary>
        [SerializeField]
        protected Vector3 CfgWeaponSpread;

        protected override void FireProjectile()
        {
            // Ammo is checked and one round removed per trigger pull, not per projectile, so a
            // shot of several pellets costs a single round.
            if (this.RequiresAmmo)
            {
                if (this.Ammo <= 0)
                {
                    return;
                }

                this.RemoveAmmo(1);
            }

            // Zero or a negative count fires no projectile but still runs recoil, effects, sound
            // and the recovery timer.
            for (int i = 0; i < this.CfgAmountOfProjectilesPerShot; i++)
            {
                // Fires along local -forward with a per-axis random offset that is not normalised.
                // A spread of (0.1,0.1,0) tilts the ray by up to about 6 degrees on each axis.
                Vector3 fireDirection =
                    this.transform.TransformDirection(
                        -Vector3.forward +
                        new Vector3(
                            Random.Range(-this.CfgWeaponSpread.x, this.CfgWeaponSpread.x),
                            Random.Range(-this.CfgWeaponSpread.y, this.CfgWeaponSpread.y),
                            Random.Range(-this.CfgWeaponSpread.z, this.CfgWeaponSpread.z)));

                RaycastHit hit;

                // The ray starts at the same offset spawn point as the projectile and only tests
                // the configured layers within the weapon range.
                if (Physics.Raycast(
                        this.transform.position + this.transform.TransformDirection(this.CfgRelativeProjectileSpawnPosition),
                        fireDirection,
                        out hit,
                        this.CfgWeaponRange,
                        this.CfgConsideredLayers))
                {
                    var projectile =
                        PrefabCache.Instance.Instantiate(
                            this.CfgProjectile,
                            this.transform.position + this.transform.TransformDirection(this.CfgRelativeProjectileSpawnPosition),
                            Quaternion.LookRotation(
                                fireDirection,
                                this.transform.TransformDirection(Vector3.up))) as Projectile;

                    // On a hit the projectile travels to the impact point and gets the hit data.
                    projectile.GetComponent<RaycastProjectile>().InitializeProjectile(hit.point, hit);

                    // The death handler removes the projectile from the active list, so each
                    // subscription here is paired with that cleanup.
                    projectile.Death += this.ProjectileOnDeath;

                    this.CurrentlyActiveProjectiles.Add(projectile);
                }
                else
                {
                    var projectile =
                        PrefabCache.Instance.Instantiate(
                            this.CfgProjectile,
                            this.transform.position + this.transform.TransformDirection(this.CfgRelativeProjectileSpawnPosition),
                            Quaternion.LookRotation(
                                fireDirection,
                                this.transform.TransformDirection(Vector3.up))) as Projectile;

                    // On a miss the end point is the full range along the fire direction, measured
                    // from the transform rather than the offset spawn point, and the hit is an
                    // empty default.
                    projectile.GetComponent<RaycastProjectile>().InitializeProjectile(
                        this.transform.position + fireDirection * this.CfgWeaponRange,
                        new RaycastHit());

                    projectile.Death += this.ProjectileOnDeath;

                    this.CurrentlyActiveProjectiles.Add(projectile);
                }
            }

            // Feedback runs once per shot, after all projectiles are spawned.
            this.RecoilEffect();

            this.FireingEffect(this.CfgMuzzleFlashPosition.position, this.CfgMuzzleFlashPosition.rotation);

            this.PlayFireSound();

            // Blocks the next single shot until CfgDelayBetweenShots has passed.
            this.StartWeaponRecoveryTimer();
        }
    }
}
