namespace ProjectileLogic.Implementation.Projectiles.ProjectileProperties.Base
{
    /// <summary>
    /// A behaviour attached next to a projectile that reacts to its events.
    /// </summary>
    public interface IProjectileProperty
    {
    }
}
