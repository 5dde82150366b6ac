namespace ItemLogic.Interface
{
    /// <summary>
    /// The item module; its weapon calls are in IWeaponControls.
    /// </summary>
    public interface IItemLogic
    {
    }
}
