/*
 * Global-namespace subclass of the cache's ReusableParticleSystem, adding nothing.
 */
using UnityEngine;

public class ReusableParticleSystem : PrefabCache.ReusableParticleSystem {}
