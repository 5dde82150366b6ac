/*
 * Global-namespace subclass of the level-geometry Door, adding no members.
 */
using UnityEngine;

public class Door : Level.Implementation.LevelGeometry.Door {}
