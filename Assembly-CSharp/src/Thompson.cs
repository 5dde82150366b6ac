/// <summary>
/// Global-namespace subclass of the Thompson weapon, adding no members.
/// </summary>
public class Thompson : ItemLogic.Implementation.Items.Weapons.Thompson { }
