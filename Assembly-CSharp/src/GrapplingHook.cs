/*
 * Global-namespace subclass of the GrapplingHook weapon, adding no members.
 */
using UnityEngine;

public class GrapplingHook : ItemLogic.Implementation.Items.Weapons.GrapplingHook { }
