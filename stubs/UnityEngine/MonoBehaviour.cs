// Stand-in for the Unity engine's MonoBehaviour, Invoke and coroutines (own code, written from the game's calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of game scripts: messages, Invoke and coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        #region Invoke

        public void Invoke(string methodName, float time) => AddInvoke(methodName, time, 0, false);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            AddInvoke(methodName, time, Math.Max(repeatRate, 0.001f), true);

        private void AddInvoke(string methodName, float time, float rate, bool repeat)
        {
            if (Messages.Find(GetType(), methodName) == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Player.invokes.Add(new Invocation
            {
                Target = this, Method = methodName, Due = Time.time + Math.Max(time, 0), Rate = rate, Repeat = repeat
            });
        }

        public void CancelInvoke() => Player.invokes.RemoveAll(i => i.Target == this);

        public void CancelInvoke(string methodName) =>
            Player.invokes.RemoveAll(i => i.Target == this && i.Method == methodName);

        #endregion

        #region Coroutines

        /// <summary>Runs the routine up to its first yield now; later steps run after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this);
            co.Stack.Push(routine);
            co.Step();
            if (!co.Done)
            {
                Player.coroutines.Add(co);
            }
            return co;
        }

        #endregion
    }

    internal sealed class Invocation
    {
        internal MonoBehaviour Target;
        internal string Method;
        internal double Due;
        internal float Rate;
        internal bool Repeat;
    }

    /// <summary>Base of what a coroutine may yield.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Suspends a coroutine for the given time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>A running coroutine: a stack of nested routines.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        private int resumeFrame;
        private double resumeTime;
        private Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner)
        {
            Owner = owner;
        }

        internal bool Ready =>
            waitingFor != null ? waitingFor.Done : Time.frameCount >= resumeFrame && Time.time + 1e-4 >= resumeTime;

        /// <summary>Runs until the next yield that waits.</summary>
        internal void Step()
        {
            waitingFor = null;
            while (!Done)
            {
                IEnumerator top = Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Done = true;
                    return;
                }
                if (!moved)
                {
                    Stack.Pop();
                    Done = Stack.Count == 0;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        Stack.Push(nested);
                        continue;
                    case Coroutine other:
                        waitingFor = other;
                        return;
                    case WaitForSeconds w:
                        resumeTime = Time.time + w.Seconds;
                        break;
                }
                resumeFrame = Time.frameCount + 1;
                return;
            }
        }
    }
}
