/*
 * Builds the projectile subsystem's shared context. The component creates a use case that stores
 * the configuration and the communication channel in static properties. The use case also tracks
 * the player character from "PlayerCharacterRespawned" events. Other projectile code reads these
 * statics, so the component must be constructed before explosions or rigidbody projectiles run.
 */
using CharacterLogic.Interface;
using CharacterLogic.Interface.Args;
using Communication.Implementation.Communication;
using Communication.Interface;
using ProjectileLogic.Interface;
using UnityAdapter.Args;

namespace ProjectileLogic.Implementation
{
    public class ProjectileLogicComponent : IProjectileLogic
    {
        private ProjectileLogicUseCase _projectileLogicUseCase;
        public ProjectileLogicComponent(ApplicationCoreConfig config, ICommunication communication)
        {
            _projectileLogicUseCase = new ProjectileLogicUseCase(config, communication);
        }
    }

    internal class ProjectileLogicUseCase : IProjectileLogic
    {
        public ProjectileLogicUseCase(ApplicationCoreConfig config, ICommunication communication)
        {
            CommunicationComponent = communication;
            Config = config;
            
            CommunicationComponent.SubscribeToEvent<CharacterRespawnedEventArgs>("PlayerCharacterRespawned",OnCharacterRespawned);
        }

        /// <summary>
        /// These properties are static but set in the constructor, so each new use case replaces
        /// the values that all projectile code sees.
        /// </summary>
        public static ICommunication CommunicationComponent { get; private set; }
        public static ApplicationCoreConfig Config { get; private set; }
        public static ICharacter PlayerCharacterInstance { get; private set; }

        private void OnCharacterRespawned(CharacterRespawnedEventArgs args)
        {
            PlayerCharacterInstance = args.Character;
        }
    }
}
