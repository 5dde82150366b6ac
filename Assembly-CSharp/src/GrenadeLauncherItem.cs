/*
 * Global-namespace subclass of the GrenadeLauncher weapon, adding no members.
 */
using UnityEngine;

public class GrenadeLauncherItem : ItemLogic.Implementation.Items.Weapons.GrenadeLauncher { }
