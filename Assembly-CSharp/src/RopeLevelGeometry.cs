/// <summary>
/// Global-namespace subclass of the physics LevelGeometryRope, adding no members.
/// </summary>
public class RopeLevelGeometry : ItemLogic.Implementation.Items.Weapons.Physics.LevelGeometryRope { }
