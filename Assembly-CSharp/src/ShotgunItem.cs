/// <summary>
/// Global-namespace subclass of the Shotgun weapon, adding no members.
/// </summary>
public class ShotgunItem : ItemLogic.Implementation.Items.Weapons.Shotgun { }
