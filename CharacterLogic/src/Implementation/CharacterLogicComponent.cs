/*
 * Creates, replaces and tracks the one player character. CharacterLogicComponent forwards every
 * ICharacterLogic member to an internal CharacterLogicUseCase. At construction, the use case
 * copies the prefab, tag, layer and respawn delay from ApplicationCoreConfig. Spawning
 * instantiates the prefab, takes the one ICharacter script on it, hooks its killed, destroyed and
 * respawned events to keep PlayerCharacterAlive current, and broadcasts "PlayerCharacterRespawned"
 * on the communication bus. The bus is kept in a static property so character scripts such as
 * PlayerCharacter can reach it, so a use case must be constructed before any character
 * initializes.
 */
using System.Linq;
using CharacterLogic.Interface;
using CharacterLogic.Interface.Args;
using Communication.Implementation.Communication;
using Communication.Interface;
using UnityAdapter;
using UnityAdapter.Args;
using UnityEngine;

namespace CharacterLogic.Implementation
{
    /// <summary>
    /// Public entry point that holds no player state of its own; all of it lives in the use case
    /// built in the constructor.
    /// </summary>
    public class CharacterLogicComponent : ICharacterLogic
    {
        private readonly CharacterLogicUseCase _characterLogicUseCase;
        private ICommunication _communication;

        public CharacterLogicComponent(ICommunication communication, ApplicationCoreConfig config)
        {
            _communication = communication;
            _characterLogicUseCase = new CharacterLogicUseCase(communication, config);
        }

        #region ICharacterLogic Members

        public bool PlayerCharacterAlive
        {
            get { return _characterLogicUseCase.PlayerCharacterAlive; }
        }

        public ICharacter PlayerCharacterInstance
        {
            get { return _characterLogicUseCase.PlayerCharacterInstance; }
        }

        public float PlayerCharacterRespawnDelay
        {
            get { return _characterLogicUseCase.PlayerCharacterRespawnDelay; }
        }

        public int PlayerLayer
        {
            get { return _characterLogicUseCase.PlayerLayer; }
        }

        public string PlayerTag
        {
            get { return _characterLogicUseCase.PlayerTag; }
        }

        public void RespawnPlayerCharacter(Vector3 position)
        {
            _characterLogicUseCase.RespawnPlayerCharacter(position);
        }

        public void SpawnNewPlayerCharacter()
        {
            _characterLogicUseCase.SpawnNewPlayerCharacter();
        }

        public void SpawnNewPlayerCharacter(Vector3 position)
        {
            _characterLogicUseCase.SpawnNewPlayerCharacter(position);
        }
        #endregion
    }

    internal class CharacterLogicUseCase : ICharacterLogic
    {
        #region Constructors
        public CharacterLogicUseCase(ICommunication communication, ApplicationCoreConfig config)
        {
            CommunicationComponent = communication;

            PlayerCharacterPrefab = config.CfgPlayerCharacterPrefab;
            PlayerTag = config.CfgPlayerTag;
            PlayerLayer = config.CfgPlayerLayer;
            PlayerCharacterRespawnDelay = config.CfgPlayerRespawnDelay;
        }
        #endregion
        /// <summary>
        /// Static and overwritten by each constructor call, so with several use cases the bus of
        /// the most recently built one is what every character script sees.
        /// </summary>
        public static ICommunication CommunicationComponent { get; private set; }

        #region ICharacterLogic Members
        /// <summary>
        /// False until the first spawn; afterwards it is set by spawning and by the three instance
        /// event handlers below.
        /// </summary>
        public bool PlayerCharacterAlive { get; private set; }
        public ICharacter PlayerCharacterInstance { get; private set; }

        public float PlayerCharacterRespawnDelay { get; private set; }

        public int PlayerLayer { get; private set; }

        public string PlayerTag { get; private set; }
        internal Transform PlayerCharacterPrefab { get; private set; }

        public void RespawnPlayerCharacter(Vector3 position)
        {
            // The implicit UnityEngine.Object bool check is false for a destroyed GameObject, so a
            // character whose object was destroyed is replaced by a fresh spawn instead of being
            // reused.
            if (PlayerCharacterInstance != null &&
                PlayerCharacterInstance.CharacterGameObject)
            {
                PlayerCharacterInstance.Respawn(position);
            }
            else
            {
                SpawnNewPlayerCharacter(position);
            }
        }

        public void SpawnNewPlayerCharacter()
        {
            // With no position given, the character spawns at the world origin.
            SpawnNewPlayerCharacter(Vector3.zero);
        }

        public void SpawnNewPlayerCharacter(Vector3 position)
        {
            // Detaching first means events from the old instance, including any raised while it is
            // being destroyed, no longer change PlayerCharacterAlive.
            RemoveEventListenersFromPlayerCharacterInstance();

            if (PlayerCharacterInstance != null &&
                PlayerCharacterInstance.CharacterGameObject)
            {
                // Unity destroys the object at the end of the frame, so the old and new characters
                // briefly coexist in the scene.
                Object.Destroy(PlayerCharacterInstance.CharacterGameObject);
            }

            // Single() throws unless exactly one MonoBehaviour on the spawned root implements
            // ICharacter.
            PlayerCharacterInstance = (from characterScript in
                                            MonoHelper.Instance.InstantiateObject(PlayerCharacterPrefab,
                                                                                  position).GetComponents
                                               <MonoBehaviour>()
                                       where characterScript is ICharacter
                                       select characterScript).OfType<ICharacter>().Single();

            // Subscribing before the flag is set and the event is broadcast means later kill or
            // destroy events on the new instance are tracked.
            AddEventListenersToPlayerCharacterInstance();

            PlayerCharacterAlive = true;
            // Listeners receive the new instance through CharacterRespawnedEventArgs.Character.
            CommunicationComponent.BroadcastEvent("PlayerCharacterRespawned", new CharacterRespawnedEventArgs(PlayerCharacterInstance));
        }

        private void AddEventListenersToPlayerCharacterInstance()
        {
            PlayerCharacterInstance.CharacterKilled += PlayerCharacterInstanceOnCharacterKilled;
            PlayerCharacterInstance.CharacterInstanceDestroyed += PlayerCharacterInstanceOnCharacterInstanceDestroyed;
            PlayerCharacterInstance.CharacterRespawned += PlayerCharacterInstanceOnCharacterRespawned;
        }

        private void PlayerCharacterInstanceOnCharacterInstanceDestroyed(object sender, CharacterInstanceDestroyedEventHandlerArgs args)
        {
            // Destruction counts as death even without a prior kill event.
            PlayerCharacterAlive = false;
        }

        private void PlayerCharacterInstanceOnCharacterKilled(object sender, CharacterKilledEventArgs args)
        {
            PlayerCharacterAlive = false;
        }

        private void PlayerCharacterInstanceOnCharacterRespawned(object sender, CharacterRespawnedEventArgs args)
        {
            PlayerCharacterAlive = true;
        }

        private void RemoveEventListenersFromPlayerCharacterInstance()
        {
            // Skipped on the first spawn, when no instance exists yet, and when the old object has
            // already been destroyed.
            if (PlayerCharacterInstance != null && PlayerCharacterInstance.CharacterGameObject)
            {
                PlayerCharacterInstance.CharacterKilled -= PlayerCharacterInstanceOnCharacterKilled;
                PlayerCharacterInstance.CharacterInstanceDestroyed -= PlayerCharacterInstanceOnCharacterInstanceDestroyed;
                PlayerCharacterInstance.CharacterRespawned -= PlayerCharacterInstanceOnCharacterRespawned;
            }
        }

        #endregion

    }
}
