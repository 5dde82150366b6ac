using System;

namespace DamageSystem.Args
{
    /// <summary>
    /// A request to take the given number of lifepoints from a health property.
    /// </summary>
    public class ApplyDamageEventArgs : EventArgs
    {
        public ApplyDamageEventArgs(int damage)
        {
            Damage = damage;
        }

        public int Damage { get; private set; }
    }
}
