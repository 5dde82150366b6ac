/// <summary>
/// Global-namespace subclass of the traps DamageZone, adding no members.
/// </summary>
public class DamageZone : Level.Implementation.Traps.DamageZone {}
