using System;
using DamageSystem.Args;
using UnityEngine;

namespace DamageSystem.Base
{
    /// <summary>
    /// Lifepoints of a game object, full on Awake and never below zero or above MaxHealth.
    /// LifepointsDepleted is raised every time health ends at zero, by damage or by setting Health.
    /// </summary>
    public class HealthProperty : MonoBehaviour, IHealthProperty
    {
        #region Nested types

        /// <summary>
        /// The damage applied and the health left after it.
        /// </summary>
        public class ApplyDamageExtendedEventArgs : EventArgs
        {
            public ApplyDamageExtendedEventArgs(int damage, int health)
            {
                Damage = damage;
                Health = health;
            }

            public int Damage { get; private set; }
            public int Health { get; private set; }
        }

        /// <summary>
        /// The lifepoints restored and the health after it.
        /// </summary>
        public class RestoreLifepointsExtendedEventArgs : EventArgs
        {
            public RestoreLifepointsExtendedEventArgs(int amount, int health)
            {
                Amount = amount;
                Health = health;
            }

            public int Amount { get; private set; }
            public int Health { get; private set; }
        }

        #endregion

        #region Members

        [SerializeField]
        protected int CfgMaxHealth = 100;

        private int _health;

        #endregion

        #region Events

        public event Action<ApplyDamageExtendedEventArgs> Damaged;
        public event Action<RestoreLifepointsExtendedEventArgs> Healed;
        public event EventHandler<LifepointsDepletedEventArgs> LifepointsDepleted;

        #endregion

        #region Properties

        public int MaxHealth
        {
            get { return CfgMaxHealth; }
        }

        /// <summary>
        /// Setting a lower value raises Damaged, a higher one Healed.
        /// </summary>
        public int Health
        {
            get { return _health; }
            set
            {
                int previous = _health;
                _health = Math.Clamp(value, 0, MaxHealth);

                if (_health > previous && Healed != null)
                {
                    Healed(new RestoreLifepointsExtendedEventArgs(_health - previous, _health));
                }
                else if (_health < previous && Damaged != null)
                {
                    Damaged(new ApplyDamageExtendedEventArgs(previous - _health, _health));
                }

                RaiseDepletedIfEmpty();
            }
        }

        #endregion

        #region Methods

        public void ApplyDamage(ApplyDamageEventArgs args)
        {
            _health = Math.Clamp(_health - args.Damage, 0, MaxHealth);

            if (Damaged != null)
            {
                Damaged(new ApplyDamageExtendedEventArgs(args.Damage, _health));
            }

            RaiseDepletedIfEmpty();
        }

        protected virtual void Awake()
        {
            _health = MaxHealth;
        }

        private void RaiseDepletedIfEmpty()
        {
            if (_health <= 0 && LifepointsDepleted != null)
            {
                LifepointsDepleted(this, new LifepointsDepletedEventArgs());
            }
        }

        #endregion
    }
}
