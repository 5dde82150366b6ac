using System.Collections.Generic;
using UnityEngine;

namespace PrefabCache
{
    /// <summary>
    /// Looks up prefabs by name under a Resources path.
    /// </summary>
    public class PrefabRegister
    {
        private static PrefabRegister _instance;

        public static PrefabRegister Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PrefabRegister();
                }

                return _instance;
            }
        }

        /// <summary>
        /// The GameObjects under path, by name (a later one of the same name wins).
        /// </summary>
        public Dictionary<string, GameObject> LoadPrefabs(string path)
        {
            Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

            foreach (Object asset in Resources.LoadAll(path))
            {
                GameObject prefab = asset as GameObject;
                if (prefab == null && asset is Component)
                {
                    prefab = ((Component)asset).gameObject;
                }

                if (prefab != null)
                {
                    prefabs[prefab.name] = prefab;
                }
            }

            return prefabs;
        }
    }
}
