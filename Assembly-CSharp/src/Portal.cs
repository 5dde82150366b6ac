/*
 * Global-namespace subclass of the level-geometry Portal, adding no members.
 */
using UnityEngine;

public class Portal : Level.Implementation.LevelGeometry.Portal {}
