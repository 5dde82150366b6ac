/*
 * Entry component for the AI logic: it keeps the communication and configuration it is given and
 * builds the internal use case from the same character logic, communication and configuration.
 */
using AILogic.Interface;
using CharacterLogic.Interface;
using Communication.Interface;
using UnityAdapter.Args;

namespace AILogic.Implementation
{
    public class AILogicComponent : IAILogic
    {
        #region Variables and Properties

        private ICommunication _communication;
        private ApplicationCoreConfig _config;

        private AILogicUseCase _useCase;

        #endregion Variables and Properties

        #region Constructor

        public AILogicComponent(ICharacterLogic characterLogic, ICommunication communication, ApplicationCoreConfig config)
        {
            _communication = communication;
            _config = config;

            // Building the use case sets AILogicUseCase.Instance, which MechanoCoptor.Start
            // requires to be non-null.
            _useCase = new AILogicUseCase(characterLogic, communication, config);
        }

        #endregion Constructor
    }
}
