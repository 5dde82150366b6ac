/*
 * Holds the subsystems a level needs and makes them reachable from scene objects through a static
 * Instance, which each constructor call replaces with the newest use case. Respawn delay and
 * player layer are read from the config on every access.
 */
using Communication.Interface;
using ControlsLogic.Interface;
using Level.Interface;
using UnityAdapter.Args;
using CharacterLogic.Interface;
using Inventory;

namespace Level.Implementation
{
	internal partial class LevelUseCase : ILevel
	{
		private readonly ApplicationCoreConfig _config;

		internal LevelUseCase(IInventory inventory, ICommunication communication, ICharacterLogic characterLogic, IControls controls, ApplicationCoreConfig config)
		{
			_config = config;
			InventoryComponent = inventory;
			CommunicationComponent = communication;
			CharacterLogicComponent = characterLogic;
			ControlsComponent = controls;
			Instance = this;
		}

		/// <summary>
		/// Null until a use case is constructed; doors, portals and spawn points read it in their
		/// Unity callbacks.
		/// </summary>
		internal static LevelUseCase Instance { get; private set; }
		internal ICharacterLogic CharacterLogicComponent { get; private set; }
		internal ICommunication CommunicationComponent { get; private set; }
		internal IControls ControlsComponent { get; private set; }
		internal IInventory InventoryComponent { get; private set; }

		internal float PlayerCharacterRespawnDelay
		{
			get { return _config.CfgPlayerRespawnDelay; }
		}

		internal int PlayerLayer
		{
			get { return _config.CfgPlayerLayer; }
		}
	}
}
