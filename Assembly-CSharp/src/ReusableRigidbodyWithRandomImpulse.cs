/*
 * Global-namespace subclass of the cache's ReusableRigidbodyWithRandomImpulse, adding nothing.
 */
using UnityEngine;

public class ReusableRigidbodyWithRandomImpulse : PrefabCache.ReusableRigidbodyWithRandomImpulse { }
