/*
 * Global-namespace subclass of the projectile property ExplodeOnDeath, adding nothing.
 */
using UnityEngine;

public class ExplodeOnDeath : ProjectileLogic.Implementation.Projectiles.ProjectileProperties.ExplodeOnDeath
{}
