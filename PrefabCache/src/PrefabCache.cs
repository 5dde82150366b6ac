using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PrefabCache
{
    /// <summary>
    /// Pool of ReusablePrefab instances per prefab: hands out a freed instance made from the
    /// prefab if there is one, else a new clone. Destroyed instances (e.g. by a scene change) are
    /// dropped, never handed out.
    /// </summary>
    public class PrefabCache
    {
        #region Members

        private static PrefabCache _instance;

        /// <summary>
        /// Free instances per prefab.
        /// </summary>
        private readonly Dictionary<ReusablePrefab, List<ReusablePrefab>> _freeInstances =
            new Dictionary<ReusablePrefab, List<ReusablePrefab>>();

        /// <summary>
        /// The prefab each instance was cloned from.
        /// </summary>
        private readonly Dictionary<ReusablePrefab, ReusablePrefab> _sources =
            new Dictionary<ReusablePrefab, ReusablePrefab>();

        #endregion

        #region Properties

        public static PrefabCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PrefabCache();
                }

                return _instance;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hands out an instance at the prefab's own position and rotation.
        /// </summary>
        public ReusablePrefab Instantiate(ReusablePrefab prefab)
        {
            return Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
        }

        /// <summary>
        /// Hands out an instance at position with the prefab's own rotation.
        /// </summary>
        public ReusablePrefab Instantiate(ReusablePrefab prefab, Vector3 position)
        {
            return Instantiate(prefab, position, prefab.transform.rotation);
        }

        /// <summary>
        /// Hands out an instance at position and rotation, after calling its Restart.
        /// </summary>
        public ReusablePrefab Instantiate(ReusablePrefab prefab, Vector3 position, Quaternion rotation)
        {
            ReusablePrefab instance = TakeFreeInstance(prefab);

            if (instance == null)
            {
                instance = Object.Instantiate(prefab, position, rotation) as ReusablePrefab;
                _sources[instance] = prefab;
            }
            else
            {
                instance.transform.parent = null;
                instance.transform.position = position;
                instance.transform.rotation = rotation;
            }

            instance.Restart();
            return instance;
        }

        /// <summary>
        /// Gives an instance made by this cache back for reuse; others are ignored.
        /// </summary>
        internal void Free(ReusablePrefab instance)
        {
            ReusablePrefab prefab;
            if (!_sources.TryGetValue(instance, out prefab))
            {
                return;
            }

            List<ReusablePrefab> free;
            if (!_freeInstances.TryGetValue(prefab, out free))
            {
                free = new List<ReusablePrefab>();
                _freeInstances[prefab] = free;
            }

            if (!free.Contains(instance))
            {
                free.Add(instance);
            }
        }

        private ReusablePrefab TakeFreeInstance(ReusablePrefab prefab)
        {
            List<ReusablePrefab> free;
            if (!_freeInstances.TryGetValue(prefab, out free))
            {
                // No instance of this prefab freed yet: a good moment to forget what earlier scenes
                // left.
                RemoveDestroyed();
                return null;
            }

            while (free.Count > 0)
            {
                ReusablePrefab candidate = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);

                if (candidate)
                {
                    return candidate;
                }

                _sources.Remove(candidate);
            }

            return null;
        }

        private void RemoveDestroyed()
        {
            foreach (ReusablePrefab instance in _sources.Keys.Where(x => !x || !_sources[x]).ToList())
            {
                _sources.Remove(instance);
            }

            foreach (ReusablePrefab prefab in _freeInstances.Keys.Where(x => !x).ToList())
            {
                _freeInstances.Remove(prefab);
            }

            foreach (List<ReusablePrefab> free in _freeInstances.Values)
            {
                free.RemoveAll(x => !x);
            }
        }

        #endregion
    }
}
