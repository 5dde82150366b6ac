/*
 * Contract for projectiles that fly to a point already found by a raycast and apply damage and
 * force there.
 */
using UnityEngine;

namespace ProjectileLogic.Implementation.Projectiles.RaycastBased.Base
{
    public interface IRaycastProjectile
    {
        int ProjectileDamage { get;}
        float ProjectileImpactForce { get; }
        float ProjectileVelocity { get;  }
        void InitializeProjectile(Vector3 destination, RaycastHit hitInfo);
    }
}
