/// <summary>
/// Global-namespace subclass of the level-geometry SpawnPoint, adding no members.
/// </summary>
public class SpawnPoint : Level.Implementation.LevelGeometry.SpawnPoint {}
