/// <summary>
/// Global-namespace subclass of the level-geometry ExplosiveCrate, adding no members.
/// </summary>
public class ExplosiveCrate : Level.Implementation.LevelGeometry.ExplosiveCrate {}
