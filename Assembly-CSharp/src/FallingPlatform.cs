/*
 * Global-namespace subclass of the traps FallingPlatform, adding no members.
 */
using UnityEngine;

public class FallingPlatform : Level.Implementation.Traps.FallingPlatform {}
