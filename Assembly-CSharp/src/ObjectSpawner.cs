/*
 * Global-namespace subclass of the ObjectSpawnerTrap, adding no members.
 */
using UnityEngine;

public class ObjectSpawner : Level.Implementation.Traps.ObjectSpawnerTrap { }
