/*
 * Adds nothing to RigidbodyProjectile; it is a distinct component type with identical behaviour.
 */
namespace ProjectileLogic.Implementation.Projectiles.Rigidbody
{
    public class Grenade : RigidbodyProjectile
    {
        
    }
}
