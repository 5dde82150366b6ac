/*
 * Global-namespace subclass of the rigidbody projectile Grenade that adds nothing of its own.
 */
using UnityEngine;
using ProjectileLogic.Interface;
using ProjectileLogic.Implementation.Projectiles.ProjectileProperties;
using ProjectileLogic.Implementation.Projectiles.Rigidbody;

public class Grenade : ProjectileLogic.Implementation.Projectiles.Rigidbody.Grenade {}
