/*
 * Global-namespace subclass of the projectile property ExplodeOnImpact, adding nothing.
 */
using UnityEngine;

public class ExplodeOnImpact : ProjectileLogic.Implementation.Projectiles.ProjectileProperties.ExplodeOnImpact 
{}
