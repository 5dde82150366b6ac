using System;

namespace DamageSystem.Args
{
    /// <summary>
    /// Raised when health ends at zero; the sender is the health property.
    /// </summary>
    public class LifepointsDepletedEventArgs : EventArgs
    {
    }
}
