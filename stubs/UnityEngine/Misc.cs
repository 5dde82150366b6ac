// Stand-in for the Unity engine's lights, particles, renderers, animation, attributes and small enums (own code, written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    #region Lights

    /// <summary>A light; holds its values.</summary>
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1;

        public float range { get; set; } = 10;

        public Color color { get; set; } = Color.white;
    }

    /// <summary>Light probe positions; holds them.</summary>
    public class LightProbeGroup : Component
    {
        public Vector3[] probePositions { get; set; } = new Vector3[0];
    }

    #endregion

    #region Particles

    /// <summary>A particle system: playing from Play until Stop.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    /// <summary>The legacy particle emitter: counts what it emits.</summary>
    public class ParticleEmitter : Component
    {
        /// <summary>Stand-in only: particles emitted so far.</summary>
        public int EmittedCount { get; private set; }

        public void Emit() => EmittedCount++;

        public void Emit(int count) => EmittedCount += count;
    }

    #endregion

    #region Renderers

    /// <summary>Base of the renderers.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>A line through positions; holds them.</summary>
    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> positions = new List<Vector3>();

        public int positionCount
        {
            get => positions.Count;
            set => SetVertexCount(value);
        }

        public void SetVertexCount(int count)
        {
            while (positions.Count < count)
            {
                positions.Add(Vector3.zero);
            }
            positions.RemoveRange(count, positions.Count - count);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public Vector3 GetPosition(int index) => positions[index];
    }

    /// <summary>A trail behind a moving object.</summary>
    public class TrailRenderer : Renderer
    {
    }

    #endregion

    #region Animation

    /// <summary>An animation asset; the host sets its length.</summary>
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays its clip: isPlaying until the clip's length has passed.</summary>
    public class Animation : Behaviour
    {
        private double end = double.NegativeInfinity;

        public AnimationClip clip { get; set; }

        public bool isPlaying => Time.time < end - 1e-4;

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            end = Time.time + clip.length;
            return true;
        }
    }

    #endregion

    #region Attributes, exceptions, enums

    /// <summary>Makes a non-public field serialized.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Components that AddComponent adds first when missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
            : this(requiredComponent)
        {
            m_Type1 = requiredComponent2;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
            : this(requiredComponent, requiredComponent2)
        {
            m_Type2 = requiredComponent3;
        }
    }

    /// <summary>Marks a script that also runs in the editor; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>Thrown when a needed component is missing.</summary>
    public class MissingComponentException : Exception
    {
        public MissingComponentException(string message)
            : base(message)
        {
        }
    }

    /// <summary>The frame a rotation is given in.</summary>
    public enum Space
    {
        World,
        Self
    }

    #endregion
}
