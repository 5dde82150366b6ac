/*
 * Global-namespace subclass of the level-geometry ItemPlatform, adding no members.
 */
using UnityEngine;

public class ItemPlatform : Level.Implementation.LevelGeometry.ItemPlatform {}
