/*
 * Global-namespace subclass of the damage system's HealthProperty, adding no members.
 */
using UnityEngine;

using DamageSystem.Base;

public class HealthProperty : global::DamageSystem.Base.HealthProperty
{}
