// Stand-in for the Unity engine's GameObject (own code, written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A scene object holding components; a prefab asset when under a Player.CreatePrefab root.</summary>
    public sealed class GameObject : Object
    {
        #region Fields

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool assetRoot;

        #endregion

        #region Construction

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Player.gameObjects.Add(this);
        }

        public GameObject(string name, params Type[] components)
            : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        #endregion

        #region Properties

        public Transform transform { get; }

        /// <summary>
        /// Any int is stored in this stub; Unity accepts only layers 0 to 31 and reports an error
        /// for others.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted in this stub; Unity throws a UnityException when the tag is not
        /// defined in its tag settings.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool isStatic { get; set; }

        public bool activeSelf => activeSelfFlag;

        /// <summary>Active itself and all parents, and not part of an asset.</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    if (!t.go.activeSelfFlag || t.go.assetRoot)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        [Obsolete("Use activeSelf, activeInHierarchy or SetActive.")]
        public bool active
        {
            get => activeInHierarchy;
            set => SetActive(value);
        }

        internal bool IsAsset
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    if (t.go.assetRoot)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion

        #region Activation

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            Player.ActivationChanged(this, was);
        }

        /// <summary>This object and all below it, parents first.</summary>
        internal List<GameObject> Subtree(bool activeOnly)
        {
            var list = new List<GameObject>();
            Collect(transform, activeOnly, list);
            return list;
        }

        private static void Collect(Transform t, bool activeOnly, List<GameObject> list)
        {
            if (activeOnly && !t.go.activeSelfFlag)
            {
                return;
            }
            list.Add(t.go);
            foreach (Transform c in t.children)
            {
                Collect(c, activeOnly, list);
            }
        }

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component, first adding the missing ones its [RequireComponent]s name.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req != null && !req.IsAbstract && GetComponent(req) == null)
                    {
                        AddComponent(req);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Serialization.InitEmpty(c);
            Attach(c);
            Player.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>Calls the method on every MonoBehaviour of this object; logs an error when none has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.isDestroyed)
                {
                    received |= Messages.Send(mb, methodName, value);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>Physics messages (trigger, collision, particle): to the enabled behaviours of an active object.</summary>
        internal void SendPhysicsMessage(string method, object arg)
        {
            if (isDestroyed || !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabledFlag && !mb.isDestroyed)
                {
                    Messages.Send(mb, method, arg);
                }
            }
        }

        /// <summary>Live scene objects (not destroyed, not assets), inactive ones included.</summary>
        internal static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Player.gameObjects)
            {
                if (!go.isDestroyed && !go.IsAsset)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        #endregion
    }
}
