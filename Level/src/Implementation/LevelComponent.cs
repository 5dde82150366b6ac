/*
 * Exposes level loading through ILevel by passing both overloads on to a LevelUseCase built from
 * the injected inventory, communication, character, controls and config; building it also makes
 * that use case the shared instance the level objects read.
 */
using CharacterLogic.Interface;
using Communication.Interface;
using ControlsLogic.Interface;
using Inventory;
using Level.Interface;
using UnityAdapter.Args;

namespace Level.Implementation
{
	public class LevelComponent : ILevel
	{
		private readonly LevelUseCase _useCase;

		public LevelComponent(IInventory inventory, ICommunication communication, ICharacterLogic characterLogic, IControls controls, ApplicationCoreConfig config)
		{
			_useCase = new LevelUseCase(inventory, communication, characterLogic, controls, config);
		}

		public void LoadLevel(int numberOfLevel)
		{
			_useCase.LoadLevel(numberOfLevel);
		}

		public void LoadLevel(string levelName)
		{
			_useCase.LoadLevel(levelName);
		}
	}
}
