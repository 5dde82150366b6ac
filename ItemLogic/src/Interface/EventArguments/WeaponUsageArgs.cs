using ItemLogic.Interface.EventArguments;
using Inventory.Args;


namespace ItemLogic.Interface.EventArguments
{
    /// <summary>
    /// Instance of this class can be used as an argument whenever
    /// a weapon is used
    /// </summary>
    public class WeaponUsageArgs : IWeaponUsageArgs, IItemUsageArgs
    {

        #region Constructors

        /// <summary>
        /// The firing state is fixed when the arguments are created.
        /// </summary>
        public WeaponUsageArgs(FireingState state)
        {
            this.State = state;
        }

        #endregion

        #region Methods and Properties
        public FireingState State { get; private set; }

        #endregion
    }
}
