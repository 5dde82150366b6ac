// Stand-in for the Unity engine's player loop and scene loading; the host drives it (own code, written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: scenes, prefabs and the frame loop. A frame runs pending Starts,
    /// FixedUpdate, one physics step, mouse picking, Starts again, Update, due Invokes and coroutines,
    /// LateUpdate, end-of-frame destroys and a pending LoadLevel.
    /// </summary>
    public static class Player
    {
        #region Engine state

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<KeyValuePair<Object, double>> delayedDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<Component> deferredAwakes = new List<Component>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static bool inFrame;
        private static bool building;
        private static int pendingLevel = -1;
        private static GameObject mouseOver;

        #endregion

        #region Host API

        /// <summary>Registers a scene builder; its build index is the registration order.</summary>
        public static void RegisterScene(string name, Action build) =>
            scenes.Add(new KeyValuePair<string, Action>(name, build));

        /// <summary>A GameObject that is an asset (prefab); objects parented under it belong to the asset too.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name) { assetRoot = true };

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        public static void RunSeconds(float seconds) =>
            RunFrames((int)Math.Ceiling(Math.Round(seconds / Time.fixedDeltaTime, 4)));

        public static void Frame()
        {
            inFrame = true;
            Time.frameCount++;
            Time.time = (float)(Time.frameCount * (double)Time.deltaTime);
            Input.NextFrame();
            RunStarts();
            // Time advances by a fixed deltaTime per frame, and exactly one FixedUpdate and one
            // physics step run each frame; Unity runs zero or more fixed steps per frame,
            // depending on elapsed time.
            Broadcast("FixedUpdate");
            PhysicsWorld.Step(Time.fixedDeltaTime);
            PickMouse();
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
            {
                if (delayedDestroys[i].Value <= Time.time + 1e-4)
                {
                    Object.Destroy(delayedDestroys[i].Key);
                    delayedDestroys.RemoveAt(i);
                }
            }
            while (pendingDestroys.Count > 0)
            {
                Object o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                Object.DestroyNow(o);
            }
            inFrame = false;
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevelNow(level);
            }
        }

        /// <summary>Destroys everything and clears time, input, scenes, resources and all engine state.</summary>
        public static void Reset()
        {
            inFrame = false;
            building = false;
            Object.DestroyAll(gameObjects.FindAll(go => go.transform.parentT == null));
            gameObjects.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            delayedDestroys.Clear();
            deferredAwakes.Clear();
            scenes.Clear();
            pendingLevel = -1;
            mouseOver = null;
            Time.frameCount = 0;
            Time.time = 0;
            Input.Reset();
            Resources.Reset();
            Application.Reset();
            Random.InitState(0);
            PhysicsWorld.Reset();
        }

        #endregion

        #region Scenes

        internal static void LoadLevel(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            LoadLevel(index);
        }

        internal static void LoadLevel(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been registered.");
            }
            else if (inFrame || building)
            {
                pendingLevel = index;
            }
            else
            {
                LoadLevelNow(index);
            }
        }

        private static void LoadLevelNow(int index)
        {
            Object.DestroyAll(gameObjects.FindAll(go => !go.isDestroyed && go.transform.parentT == null && !go.IsAsset));
            mouseOver = null;
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            building = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                building = false;
                Component[] awakes = deferredAwakes.ToArray();
                deferredAwakes.Clear();
                foreach (Component c in awakes)
                {
                    if (!c.isDestroyed && !c.awoken && !c.go.IsAsset && c.go.activeInHierarchy)
                    {
                        Awake(c);
                    }
                }
            }
            if (pendingLevel >= 0 && !inFrame)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevelNow(level);
            }
        }

        #endregion

        #region Awake and activation

        internal static void ComponentAdded(Component c)
        {
            if (c.go.IsAsset)
            {
                return;
            }
            if (building)
            {
                deferredAwakes.Add(c);
            }
            else if (c.go.activeInHierarchy)
            {
                Awake(c);
            }
        }

        private static void Awake(Component c)
        {
            c.awoken = true;
            if (c is MonoBehaviour mb)
            {
                Messages.Send(mb, "Awake", null);
            }
        }

        /// <summary>Awakes the components not yet awoken of the active objects from go down.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject g in go.Subtree(true))
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.awoken || c.isDestroyed)
                    {
                        continue;
                    }
                    if (building)
                    {
                        deferredAwakes.Add(c);
                    }
                    else
                    {
                        Awake(c);
                    }
                }
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive)
            {
                return;
            }
            if (now)
            {
                AwakeTree(go);
                return;
            }
            foreach (GameObject g in go.Subtree(false))
            {
                foreach (Coroutine co in coroutines)
                {
                    if (co.Owner.go == g)
                    {
                        co.Done = true;
                    }
                }
            }
        }

        #endregion

        #region Frame phases

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in gameObjects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb && mb.awoken)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (!mb.started && mb.isActiveAndEnabled)
                    {
                        mb.started = true;
                        any = true;
                        Messages.Send(mb, "Start", null);
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.isActiveAndEnabled)
                {
                    Messages.Send(mb, message, null);
                }
            }
        }

        private static void RunInvokes()
        {
            for (int guard = 0; guard < 100000; guard++)
            {
                Invocation next = null;
                foreach (Invocation i in invokes)
                {
                    if (i.Due <= Time.time + 1e-4 && (next == null || i.Due < next.Due))
                    {
                        next = i;
                    }
                }
                if (next == null)
                {
                    break;
                }
                if (next.Repeat && !next.Target.isDestroyed)
                {
                    next.Due += next.Rate;
                }
                else
                {
                    invokes.Remove(next);
                }
                if (!next.Target.isDestroyed)
                {
                    Messages.Send(next.Target, next.Method, null);
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Owner.isDestroyed || !co.Owner.go.activeInHierarchy)
                {
                    co.Done = true;
                }
                if (!co.Done && co.Ready)
                {
                    co.Step();
                }
            }
            coroutines.RemoveAll(co => co.Done);
        }

        /// <summary>Sends OnMouseEnter/Exit as the collider under the mouse changes, OnMouseDown on button 0 down.</summary>
        private static void PickMouse()
        {
            Camera cam = Camera.main;
            GameObject hit = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit info) &&
                info.collider != null)
            {
                hit = info.collider.gameObject;
            }
            // Only OnMouseEnter, OnMouseExit and OnMouseDown are sent; Unity also sends
            // OnMouseOver every frame, as well as OnMouseUp, OnMouseUpAsButton and OnMouseDrag.
            if (hit != mouseOver)
            {
                mouseOver?.SendPhysicsMessage("OnMouseExit", null);
                mouseOver = hit;
                hit?.SendPhysicsMessage("OnMouseEnter", null);
            }
            if (hit != null && Input.GetMouseButtonDown(0))
            {
                hit.SendPhysicsMessage("OnMouseDown", null);
            }
        }

        #endregion
    }
}
