// Stand-in for the Unity engine's Component and Behaviour, and its by-name message dispatch (own code, written from the game's calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public override string name
        {
            get => go.name;
            set => go.name = value;
        }

        public string tag
        {
            get => go.tag;
            set => go.tag = value;
        }

        public Component GetComponent(Type type) => go.GetComponent(type);

        public T GetComponent<T>() => go.GetComponent<T>();

        public T[] GetComponents<T>() => go.GetComponents<T>();
    }

    /// <summary>A component that can be enabled or disabled.</summary>
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            // This stub only stores the flag; Unity also calls OnEnable or OnDisable on a
            // MonoBehaviour when its enabled state changes while its GameObject is active.
            set => enabledFlag = value;
        }

        public bool isActiveAndEnabled => enabledFlag && !isDestroyed && go.activeInHierarchy;
    }

    /// <summary>Finds message methods by name on the most derived declaration (any access level) and calls them.</summary>
    internal static class Messages
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters &&
                        (found == null || m.GetParameters().Length < found.GetParameters().Length))
                    {
                        found = m;
                    }
                }
            }
            cache[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the message if the behaviour has it; exceptions are logged as Unity does. True if found.</summary>
        internal static bool Send(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            if (m.GetParameters().Length == 0 && arg != null)
            {
                MethodInfo one = FindWithArg(target.GetType(), name, arg);
                m = one ?? m;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                if (m.Invoke(target, args) is IEnumerator routine)
                {
                    target.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        private static MethodInfo FindWithArg(Type type, string name, object arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && m.GetParameters().Length == 1 &&
                        m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }
}
