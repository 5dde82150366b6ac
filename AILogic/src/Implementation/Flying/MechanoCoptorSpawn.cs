using DamageSystem.Args;
using DamageSystem.Base;
using PrefabCache;
using UnityEngine;

namespace AILogic.Implementation.Flying
{
    /// <summary>
    /// Spawns coptors from the pool once per second with a chance, keeping at most
    /// CfgNumberOfConcurrentMechanoCoptors alive.
    /// </summary>
    public class MechanoCoptorSpawn : MonoBehaviour
    {
        private const float SpawnCheckSphereRadius = 1.0f;
        private const float SpawnIntervall = 1.0f;

        #region Members and Properties

        [SerializeField]
        protected MechanoCoptor CfgMechanoCoptorPrefab;
        [SerializeField]
        protected int CfgNumberOfConcurrentMechanoCoptors;
        [SerializeField]
        protected float CfgMechanoCoptorSpawnChance = 0.1f;

        private int _activeMechanoCoptors;

        #endregion

        /// <summary>
        /// Checks if this spawn point is free to spawn a new MechanoCoptor.
        /// </summary>
        private bool CheckIfSpawnIsFree()
        {
            // Everything is fine if no colliders are within this sphere.
            return !Physics.CheckSphere(transform.position, SpawnCheckSphereRadius);
        }

        /// <summary>
        /// Gets called if the MechanoCoptor has got no lifepoints left.
        /// </summary>
        private void OnCoptorLifepointsDepleted(object sender, LifepointsDepletedEventArgs args)
        {
            // The slot is freed on depletion, not on deactivation, so a dying coptor's explosion
            // delay does not hold it.
            _activeMechanoCoptors--;

            (sender as HealthProperty).LifepointsDepleted -= OnCoptorLifepointsDepleted;
        }

        /// <summary>
        /// Spawns a new MechanoCoptor at this spawn's position.
        /// </summary>
        private void SpawnNewMechanoCoptor()
        {
            var newCoptorHealth =
                PrefabCache.PrefabCache.Instance
                .Instantiate(CfgMechanoCoptorPrefab, transform.position)
                .GetComponent<HealthProperty>();

            _activeMechanoCoptors++;

            newCoptorHealth.LifepointsDepleted += OnCoptorLifepointsDepleted;
        }

        private void SpawningUpdate()
        {
            if (_activeMechanoCoptors < CfgNumberOfConcurrentMechanoCoptors
                && CheckIfSpawnIsFree()
                && Random.Range(0.0f, 1.0f) <= CfgMechanoCoptorSpawnChance)
            {
                SpawnNewMechanoCoptor();
            }
        }

        private void Start()
        {
            _activeMechanoCoptors = 0;

            InvokeRepeating("SpawningUpdate", 0, SpawnIntervall);
        }
    }
}
