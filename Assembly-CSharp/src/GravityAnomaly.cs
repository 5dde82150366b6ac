/*
 * Global-namespace subclass of the level-geometry GravityAnomaly, adding no members.
 */
using UnityEngine;

public class GravityAnomaly : Level.Implementation.LevelGeometry.GravityAnomaly {}
