/*
 * Defines the contract every controllable character meets, plus JumpArgs, which tells Jump whether
 * the jump control was pressed (Begin) or released (End). CharacterLogicUseCase uses
 * CharacterGameObject to tell whether an instance still exists. It also subscribes to the three
 * lifecycle events to track whether the player is alive.
 */
using System;
using CharacterLogic.Interface.Args;
using DamageSystem.Base;
using UnityEngine;

namespace CharacterLogic.Interface
{
    public class JumpArgs : EventArgs
    {
        #region Constructors

        public JumpArgs(JumpControlStatus status)
        {
            Status = status;
        }

        #endregion

        #region Properties

        public JumpControlStatus Status { get; private set; }

        #endregion

        #region Enums

        public enum JumpControlStatus
        {
            Begin,
            End
        }

        #endregion
    }
}

namespace CharacterLogic.Interface
{
    /// <summary>
    /// Signature for CharacterInstanceDestroyed; the killed and respawned delegates are declared
    /// alongside ICharacterLogic.
    /// </summary>
    public delegate void DestroyedEventHandler(object sender, CharacterInstanceDestroyedEventHandlerArgs args);

    public interface ICharacter
    {
        #region Events

        event DestroyedEventHandler CharacterInstanceDestroyed;
        event KilledEventHandler CharacterKilled;
        event RespawnedEventHandler CharacterRespawned;

        #endregion

        #region Properties

        /// <summary>
        /// Tested for liveness with Unity's implicit bool conversion, which turns false once the
        /// object is destroyed.
        /// </summary>
        GameObject CharacterGameObject { get; }

        IHealthProperty CharacterHealthProperty { get; }
        Rigidbody CharacterRigidbody { get; }
        Transform CharacterTransform { get; }

        #endregion

        #region Methods

        void Jump(JumpArgs args);
        void Kill();
        /// <summary>
        /// The use case calls this on the current instance while its object still exists, instead
        /// of spawning a new one.
        /// </summary>
        void Respawn(Vector3 position);

        void StartMoveLeft();

        void StartMoveLeft(float speed);

        void StartMoveRight();

        void StartMoveRight(float speed);

        void StopMoving();

        #endregion
    }
}
