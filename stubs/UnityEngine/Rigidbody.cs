// Stand-in for the Unity engine's Rigidbody (own code, written from the game's calls).
using System;

namespace UnityEngine
{
    /// <summary>How AddForce and AddTorque apply their vector.</summary>
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    /// <summary>A body moved by PhysicsWorld.Step; forces change the velocity at once.</summary>
    public class Rigidbody : Component
    {
        #region Properties

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        #endregion

        #region Methods

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                velocity += Change(force, mode);
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            AddForce(transform.TransformDirection(force), mode);

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                // Torque is scaled by mass here, as if it were a force; Unity divides torque by
                // the body's inertia tensor instead.
                angularVelocity += Change(torque, mode);
            }
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.position, force), mode);
        }

        private Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    return v * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration:
                    return v * Time.fixedDeltaTime;
                case ForceMode.Impulse:
                    return v / mass;
                default:
                    return v;
            }
        }

        #endregion
    }
}
