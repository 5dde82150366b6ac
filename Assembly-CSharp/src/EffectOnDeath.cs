/*
 * Global-namespace subclass of the projectile property EffectOnDeath, adding nothing.
 */
using UnityEngine;

public class EffectOnDeath : ProjectileLogic.Implementation.Projectiles.ProjectileProperties.EffectOnDeath
{}
