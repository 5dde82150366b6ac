// Stand-in for the Unity engine's joints (own code, written from the game's calls); they only hold values.
namespace UnityEngine
{
    /// <summary>Spring settings of a joint.</summary>
    public struct JointSpring
    {
        public float spring;
    }

    /// <summary>A joint to another body; the stand-in does not simulate it.</summary>
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 axis = Vector3.right;
        public Vector3 anchor;
    }

    /// <summary>A hinge joint.</summary>
    public class HingeJoint : Joint
    {
        public bool useSpring;
        public JointSpring spring;
    }

    /// <summary>A configurable joint.</summary>
    public class ConfigurableJoint : Joint
    {
    }
}
