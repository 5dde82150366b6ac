/*
 * Holds the character logic, communication and configuration for the AI and exposes itself through
 * a static Instance, so scene components built without constructor access can reach the player
 * character. Each construction overwrites Instance with the newest object.
 */
using AILogic.Interface;
using CharacterLogic.Interface;
using Communication.Interface;
using UnityAdapter.Args;

namespace AILogic.Implementation
{
    internal class AILogicUseCase : IAILogic
    {
        #region Variables and Properties

        /// <summary>
        /// Assigned only in the constructor, so it stays null until a use case has been built.
        /// </summary>
        public static AILogicUseCase Instance { get; private set; }

        /// <summary>
        /// This is specified only for our usecase of single-player
        /// </summary>
        public ICharacter PlayerCharacter
        {
            get 
            {
                // Read from the character logic on every access rather than cached; MechanoCoptor
                // polls it until it is non-null.
                return _characterLogic.PlayerCharacterInstance;
            }
        }

        //a reference to CharacterLogic to track positions of all characters
        private readonly ICharacterLogic _characterLogic;
        private readonly ICommunication _communication;
        private readonly ApplicationCoreConfig _config;

        #endregion

        #region Constructor

        public AILogicUseCase(
            ICharacterLogic characterLogic, 
            ICommunication communication, 
            ApplicationCoreConfig config)
        {
            _config = config;
            _communication = communication;
            _characterLogic = characterLogic;

            Instance = this;
        }

        #endregion
    }
}
