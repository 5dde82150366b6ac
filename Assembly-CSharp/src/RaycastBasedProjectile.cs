/*
 * Global-namespace subclass of RaycastProjectile that adds no members.
 */
using UnityEngine;
using ProjectileLogic.Implementation.Projectiles.RaycastBased.Base;
using ProjectileLogic.Implementation.Projectiles.ProjectileProperties;

public class RaycastBasedProjectile : RaycastProjectile 
{}
