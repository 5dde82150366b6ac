/*
 * Global-namespace subclass of ItemLogic's physics Rope, adding no members of its own.
 */
using ItemLogic.Implementation.Items.Weapons.Physics;
using UnityEngine;
using ItemLogic.Interface;
using CharacterLogic.Interface;
using Facade.Implementation;
using ItemLogic.Interface.EventArguments;

public class Rope : ItemLogic.Implementation.Items.Weapons.Physics.Rope { }
