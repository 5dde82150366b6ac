/*
 * Trap that spawns CfgObjectToSpawnOnTrapActivation through the shared PrefabCache each time it
 * fires.
 */
using Level.Implementation.Traps.Base;
using PrefabCache;
using UnityEngine;

namespace Level.Implementation.Traps
{
    public class ObjectSpawnerTrap : Trap
    {
        [SerializeField]
        protected Vector3 CfgInstantiatedObjectLocalSpawnPosition;

        [SerializeField]
        protected ReusablePrefab CfgObjectToSpawnOnTrapActivation;

        protected override void TriggerTrapEffects(GameObject objectEntered)
        {
            // TransformPoint makes the spawn offset follow the trap's position, rotation and
            // scale.
            PrefabCache.PrefabCache.Instance.Instantiate(CfgObjectToSpawnOnTrapActivation,
                transform.TransformPoint(CfgInstantiatedObjectLocalSpawnPosition));
        }
    }
}
