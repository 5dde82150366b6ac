namespace ZeroTypes.Enums
{
    /// <summary>
    /// One shot per press, or repeated shots while held.
    /// </summary>
    public enum WeaponFireingMode
    {
        SingleFire,
        AutoFire
    }
}
