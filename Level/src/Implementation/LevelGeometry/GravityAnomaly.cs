/*
 * Makes a trigger zone with its own gravity. Rigidbodies on the chosen layers that enter it lose
 * built-in gravity, take the zone's drag and get a pooled particle effect, and a fixed
 * acceleration pushes them on every physics step. Each body's earlier drag and gravity setting are
 * kept in a dictionary and put back when it leaves. Every frame the effects follow their bodies,
 * and bodies destroyed or deactivated inside the zone are removed as if they had left.
 */
using System.Collections.Generic;
using PrefabCache;
using UnityEngine;

namespace Level.Implementation.LevelGeometry
{
    [RequireComponent(typeof (Collider))]
    public class GravityAnomaly : MonoBehaviour
    {
        /// <summary>
        /// Snapshot of one body's state from before it entered, plus the effect attached to it, so
        /// that leaving can restore exactly what was there.
        /// </summary>
        private class RigidbodyInsideZoneInformation
        {
            public RigidbodyInsideZoneInformation(ReusableParticleSystem particleSystem, float previousDrag,
                                                  bool                   usedGravity)
            {
                ParticleSystem    = particleSystem;
                PreviousDrag      = previousDrag;
                UsedGravityBefore = usedGravity;
            }

            public ReusableParticleSystem ParticleSystem { get; private set; }
            public float                  PreviousDrag   { get; private set; }
            public bool                   UsedGravityBefore { get; private set; }
        }

        [SerializeField] protected LayerMask           CfgAffectedLayers;
        [SerializeField] protected float               CfgDragInsideZone;
        [SerializeField] protected Vector3             CfgGravityVectorInsideZone;
        [SerializeField] protected ReusableParticleSystem CfgInsideZoneEffect;
        /// <summary>
        /// Keyed by body, so a body is held once however many of its colliders enter; created in
        /// Start.
        /// </summary>
        private Dictionary<Rigidbody, RigidbodyInsideZoneInformation> _rigidbodiesInsideTheZone;

        private void AddRigidbodyToZone(Rigidbody rb)
        {
            // A body already inside, such as when a second collider of the same body enters, is
            // kept as it is and gets no second effect.
            if (_rigidbodiesInsideTheZone.ContainsKey(rb))
            {
                return;
            }

            _rigidbodiesInsideTheZone.Add(rb,
                                          new RigidbodyInsideZoneInformation((PrefabCache.PrefabCache.Instance.Instantiate(CfgInsideZoneEffect,
                                                                                                                                    rb.transform.position) as
                                                                              ReusableParticleSystem), rb.drag, rb.useGravity));
            // While inside, the zone's own acceleration in FixedUpdate takes the place of built-in
            // gravity.
            rb.useGravity = false;
            rb.drag       = CfgDragInsideZone;
        }

        private void FixedUpdate()
        {
            foreach (KeyValuePair<Rigidbody, RigidbodyInsideZoneInformation> item in _rigidbodiesInsideTheZone)
            {
                if (item.Key)
                {
                    // Acceleration mode ignores mass, so every body gets the same gravity vector
                    // whatever it weighs; destroyed bodies still listed are skipped until
                    // LateUpdate removes them.
                    item.Key.AddForce(CfgGravityVectorInsideZone, ForceMode.Acceleration);
                }
            }
        }

        private void LateUpdate()
        {
            // Removal waits for a second loop because a Dictionary may not be changed while it is
            // being enumerated.
            List<Rigidbody> itemsToCleanUp = null;

            foreach (KeyValuePair<Rigidbody, RigidbodyInsideZoneInformation> item in _rigidbodiesInsideTheZone)
            {
                if (!item.Key || !item.Key.gameObject.active)
                {
                    if (itemsToCleanUp == null)
                    {
                        itemsToCleanUp = new List<Rigidbody>();
                    }
                    itemsToCleanUp.Add(item.Key);
                }
                else
                {
                    item.Value.ParticleSystem.transform.position = item.Key.transform.position;
                }
            }

            if (itemsToCleanUp != null)
            {
                foreach (Rigidbody item in itemsToCleanUp)
                {
                    RemoveRigidbodyFromZone(item);
                }
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            // Layer test: << binds tighter than &, so layer 8 gives 256, and the result is above
            // zero only when the mask has that layer's bit set.
            if ((1 << col.gameObject.layer & CfgAffectedLayers) > 0 && col.GetComponent<Rigidbody>())
            {
                AddRigidbodyToZone(col.GetComponent<Rigidbody>());
            }
        }

        private void OnTriggerExit(Collider col)
        {
            if ((1 << col.gameObject.layer & CfgAffectedLayers) > 0 && col.GetComponent<Rigidbody>())
            {
                RemoveRigidbodyFromZone(col.GetComponent<Rigidbody>());
            }
        }

        private void RemoveRigidbodyFromZone(Rigidbody rb)
        {
            if (rb)
            {
                if (_rigidbodiesInsideTheZone.ContainsKey(rb))
                {
                    rb.useGravity = _rigidbodiesInsideTheZone[rb].UsedGravityBefore;
                    rb.drag       = _rigidbodiesInsideTheZone[rb].PreviousDrag;
                    _rigidbodiesInsideTheZone[rb].ParticleSystem.Stop(); // back at initial state
                    _rigidbodiesInsideTheZone.Remove(rb);
                }
            }
            else // Rigidbody got destroyed
            {
                _rigidbodiesInsideTheZone[rb].ParticleSystem.Stop();
                _rigidbodiesInsideTheZone.Remove(rb);
            }
        }

        private void Start()
        {
            _rigidbodiesInsideTheZone = new Dictionary<Rigidbody, RigidbodyInsideZoneInformation>();
        }
    }
}
