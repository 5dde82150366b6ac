/// <summary>
/// Global-namespace subclass of the spawner-trap IndieSphere, adding no members.
/// </summary>
public class IndieSphere : Level.Implementation.Traps.ObjectSpawnerTrapObjects.IndieSphere {}
