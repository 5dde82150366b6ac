namespace ProjectileLogic.Interface
{
    /// <summary>
    /// The projectile module; it offers no calls of its own.
    /// </summary>
    public interface IProjectileLogic
    {
    }
}
