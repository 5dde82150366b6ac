/*
 * Provides a lazily created shared component that spawns prefab copies, so code without its own
 * MonoBehaviour can call Instantiate.
 */
namespace UnityAdapter
{
    using UnityAdapter.Args;
    using UnityEngine;
    
    public class MonoHelper : MonoBehaviour
    {
        static MonoHelper instance;
        public static MonoHelper Instance
        {
            get
            {
                // Unity's overloaded truth test treats a destroyed instance as missing, so access
                // after destruction builds a fresh GameObject.
                if (!instance)
                {
                    instance = new GameObject(nameof(MonoHelper)).AddComponent<MonoHelper>();
                }

                return instance;
            }
        }

        public Transform InstantiateObject(Transform prefab, Vector3 position)
        {
            return InstantiateObject(prefab, position, Quaternion.identity);
        }

        public Transform InstantiateObject(Transform prefab, Vector3 position, Quaternion rotation)
        {
            return Instantiate(prefab, position, rotation) as Transform;
        }

    }
}
