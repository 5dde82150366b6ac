/// <summary>
/// Global-namespace subclass of the physics RopeLink, adding no members.
/// </summary>
public class RopeLink : ItemLogic.Implementation.Items.Weapons.Physics.RopeLink { }
