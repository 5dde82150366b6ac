using System;
using UnityEngine;

namespace PrefabCache
{
    /// <summary>
    /// An object handed out by the PrefabCache. Restart is called each time it is handed out;
    /// DeactivatePrefab gives it back to the cache.
    /// </summary>
    public class ReusablePrefab : MonoBehaviour
    {
        #region Events

        /// <summary>
        /// Raised by DeactivatePrefab before the object is deactivated.
        /// </summary>
        public event Action<ReusablePrefab> PrefabDeactivated;

        #endregion

        #region Methods

        /// <summary>
        /// Called when the cache hands this instance out; activates the object.
        /// </summary>
        public virtual void Restart()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Raises PrefabDeactivated, deactivates the object and frees it for reuse.
        /// </summary>
        protected virtual void DeactivatePrefab()
        {
            if (PrefabDeactivated != null)
            {
                PrefabDeactivated(this);
            }

            gameObject.SetActive(false);
            PrefabCache.Instance.Free(this);
        }

        #endregion
    }
}
