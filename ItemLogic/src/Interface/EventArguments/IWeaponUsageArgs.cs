/*
 * Extends item usage args with a firing state for weapon use.
 */
using Inventory.Args;

namespace ItemLogic.Interface.EventArguments
{
    public interface IWeaponUsageArgs : IItemUsageArgs
    {
        FireingState State { get; }
    }
}
