/*
 * Global-namespace subclass of the projectile property EffectOnImpact, adding nothing.
 */
using UnityEngine;

public class EffectOnImpact : ProjectileLogic.Implementation.Projectiles.ProjectileProperties.EffectOnImpact
{}
