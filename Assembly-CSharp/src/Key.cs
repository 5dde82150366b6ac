/*
 * Global-namespace subclass of the base Key item, adding no members.
 */
using UnityEngine;

public class Key : ItemLogic.Implementation.Items.Keys.Base.Key { }
