// Stand-in for the Unity engine's Object base class: null semantics, Destroy, Instantiate, Find (own code, written from the game's calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Base of all engine objects. A destroyed object compares equal to null and converts to false.</summary>
    public class Object
    {
        #region Fields

        private string objectName = "";
        internal bool isDestroyed;
        internal bool destroyPending;

        #endregion

        #region Identity

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Compares references only, so a destroyed object's Equals(null) gives false here, while
        /// Unity's Equals treats a destroyed object as equal to null, just as == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        #endregion

        #region Destroy

        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>Destroys at the end of the frame (at once outside a frame), or after t seconds.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj) || obj.destroyPending)
            {
                return;
            }
            if (t > 0)
            {
                Player.delayedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.time + t));
            }
            else if (Player.inFrame)
            {
                obj.destroyPending = true;
                Player.pendingDestroys.Add(obj);
            }
            else
            {
                DestroyNow(obj);
            }
        }

        /// <summary>
        /// Destroys several hierarchies as one (a scene unload): every OnDestroy runs while all of
        /// them still exist.
        /// </summary>
        internal static void DestroyAll(List<GameObject> roots)
        {
            roots.ForEach(SendOnDestroy);
            roots.ForEach(root => DestroyNow(root, false));
        }

        /// <summary>
        /// Sends OnDestroy to every awoken script in the hierarchy but sends no OnDisable, whereas
        /// Unity calls OnDisable before OnDestroy on enabled scripts of active objects.
        /// </summary>
        private static void SendOnDestroy(GameObject go)
        {
            foreach (GameObject g in go.Subtree(false))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        Messages.Send(mb, "OnDestroy", null);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj, bool sendOnDestroy = true)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Subtree(false);
                if (sendOnDestroy)
                {
                    SendOnDestroy(go);
                }
                go.transform.DetachFromParent();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components)
                    {
                        c.isDestroyed = true;
                    }
                    g.isDestroyed = true;
                    Player.gameObjects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                    return;
                }
                // As in SendOnDestroy, no OnDisable comes before this OnDestroy, unlike Unity.
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    Messages.Send(mb, "OnDestroy", null);
                }
                c.gameObject.components.Remove(c);
                c.isDestroyed = true;
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original) => Clone(original, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Clone(original, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, position, rotation);

        /// <summary>
        /// Clones the GameObject hierarchy below original (or below the component's GameObject); references
        /// to objects inside it are pointed at the clone's counterparts. The clone is a live scene object.
        /// </summary>
        private static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // A non-GameObject original is copied with MemberwiseClone, so its arrays, lists
                // and other reference fields are shared with the copy, while Unity copies
                // serialized fields into the new object.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = rotation ?? src.transform.rotation;
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                Serialization.CopyFields(p.Key, p.Value, map);
            }
            Player.AwakeTree(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            go.activeSelfFlag = src.activeSelfFlag;
            go.layer = src.layer;
            go.tag = src.tag;
            go.isStatic = src.isStatic;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = go.transform;
            if (parent != null)
            {
                t.parentT = parent.transform;
                parent.transform.children.Add(t);
            }
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.children)
            {
                CloneTree(child.gameObject, go, map, pairs);
            }
            return go;
        }

        #endregion

        #region Find

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        /// <summary>Objects of the type on active scene GameObjects, as an array of that exact element type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Player.gameObjects)
            {
                if (go.isDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            var result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

        #endregion
    }

    /// <summary>Field copying for Instantiate and empty-field setup for AddComponent, after Unity's serialization rules.</summary>
    internal static class Serialization
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) &&
                 t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    yield return f;
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            // Arrays of arrays and lists of lists pass this check through the recursion, though
            // Unity's serializer does not serialize nested collections.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (IsEngineType(t))
            {
                return t.IsValueType;
            }
            return !t.IsGenericType && !t.IsInterface && !t.IsAbstract && t.Assembly != typeof(object).Assembly &&
                   !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>Serialized string, array and List fields of a new game component start empty.</summary>
        internal static void InitEmpty(Component c)
        {
            if (IsEngineType(c.GetType()))
            {
                return;
            }
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.GetValue(c) != null || !IsSerialized(f))
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(c, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }

        /// <summary>Engine components copy all fields, game scripts their serialized ones.</summary>
        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engine = IsEngineType(src.GetType());
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                if (!f.IsStatic && (engine || IsSerialized(f)))
                {
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
            if (src is Behaviour b)
            {
                ((Behaviour)dst).enabledFlag = b.enabledFlag;
            }
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list)
                    {
                        copy.Add(CopyValue(item, map));
                    }
                    return copy;
                default:
                    // Instances of [Serializable] game classes are returned as they are, so the
                    // original and the clone share one object and the Object references inside it
                    // are not remapped, while Unity copies such values into the clone.
                    return v;
            }
        }
    }
}
