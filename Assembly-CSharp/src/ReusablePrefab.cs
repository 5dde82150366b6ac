/*
 * Global-namespace subclass of the cache's ReusablePrefab, adding no members.
 */
using UnityEngine;

public class ReusablePrefab : PrefabCache.ReusablePrefab {}
