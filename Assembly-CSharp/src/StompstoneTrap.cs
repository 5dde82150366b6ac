/*
 * Global-namespace subclass of the traps Stomper, adding no members.
 */
using UnityEngine;

public class StompstoneTrap : Level.Implementation.Traps.Stomper { }
