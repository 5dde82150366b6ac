/*
 * Contract for managing the player character: whether it is alive, the current instance, its
 * configured tag, layer and respawn delay, and spawning. It also declares the killed and respawned
 * handler types used by ICharacter.
 */
using UnityEngine;

namespace CharacterLogic.Interface
{
    public delegate void KilledEventHandler(object sender, Args.CharacterKilledEventArgs args);

    public delegate void RespawnedEventHandler(object sender, Args.CharacterRespawnedEventArgs args);

    public interface ICharacterLogic
    {
        #region Properties

        bool PlayerCharacterAlive { get; }
        ICharacter PlayerCharacterInstance { get; }

        float PlayerCharacterRespawnDelay { get; }

        int PlayerLayer { get; }

        string PlayerTag { get; }

        #endregion

        #region Methods

        void RespawnPlayerCharacter(Vector3 position);

        void SpawnNewPlayerCharacter();
        void SpawnNewPlayerCharacter(Vector3 position);

        #endregion
    }
}
