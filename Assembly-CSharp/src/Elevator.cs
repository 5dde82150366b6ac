/// <summary>
/// Global-namespace subclass of the level-geometry Elevator, adding no members.
/// </summary>
public class Elevator : Level.Implementation.LevelGeometry.Elevator {}
