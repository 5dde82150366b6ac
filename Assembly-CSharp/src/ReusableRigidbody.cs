/// <summary>
/// Global-namespace subclass of the cache's ReusableRigidbody, adding no members.
/// </summary>
public class ReusableRigidbody : PrefabCache.ReusableRigidbody { }
