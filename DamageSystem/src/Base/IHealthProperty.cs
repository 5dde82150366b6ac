/*
 * Declares lifepoints with events for damage, healing and depletion; its event argument types are
 * nested in HealthProperty, so the contract depends on that class.
 */
using System;
using DamageSystem.Args;

namespace DamageSystem.Base
{
    /// <summary>
    /// Lifepoints of an object, with events for damage, healing and depletion.
    /// </summary>
    public interface IHealthProperty
    {
        #region Events

        event Action<HealthProperty.ApplyDamageExtendedEventArgs> Damaged;
        event Action<HealthProperty.RestoreLifepointsExtendedEventArgs> Healed;
        event EventHandler<LifepointsDepletedEventArgs> LifepointsDepleted;

        #endregion

        #region Properties

        int Health { get; set; }

        int MaxHealth { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Unlike setting Health, HealthProperty reports the requested damage even when clamping
        /// took fewer lifepoints.
        /// </summary>
        void ApplyDamage(ApplyDamageEventArgs args);

        #endregion
    }
}
