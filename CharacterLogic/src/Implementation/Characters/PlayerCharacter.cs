/*
 * Player version of Character that relays its own killed and respawned events onto the
 * communication bus as "PlayerCharacterKilled" and "PlayerCharacterRespawned". It also applies
 * forces sent as "AddForceToPlayerCharacter" to its Rigidbody. It reaches the bus through the
 * static CharacterLogicUseCase.CommunicationComponent, so a use case must exist before Initialize
 * runs.
 */
using CharacterLogic.Implementation.Characters.Base;
using CharacterLogic.Interface.Args;
using Communication.Implementation.Communication;
using DamageSystem.Base;
using UnityEngine;
using ZeroTypes.EventArguments;

namespace CharacterLogic.Implementation.Characters
{
	[RequireComponent(typeof(HealthProperty))]
	public class PlayerCharacter : Character
	{
		protected override void Initialize()
		{
			CharacterKilled += OnCharacterKilled;
			CharacterRespawned += OnCharacterRespawned;
			CharacterInstanceDestroyed += OnCharacterInstanceDestroyed;

			if (CharacterLogicUseCase.CommunicationComponent == null)
			{
                Debug.LogError("WAAAAAAAAAAAAAAAH");
			}
			// This subscription is paired with the unsubscribe in OnCharacterInstanceDestroyed.
			CharacterLogicUseCase.CommunicationComponent.SubscribeToEvent<AddForceEventArgs>(
				"AddForceToPlayerCharacter", OnAddForceToPlayerCharacter); 
		}

		private void OnAddForceToPlayerCharacter(AddForceEventArgs args)
		{
			// ForceMode decides how ForceVector is applied, for example as a continuous force or
			// an instant impulse.
			this.GetComponent<Rigidbody>().AddForce(args.ForceVector, args.ForceMode);
		}

		/// <summary>
		/// Releases the bus subscription made in Initialize, so a destroyed player gets no force
		/// requests.
		/// </summary>
		private void OnCharacterInstanceDestroyed(object sender, CharacterInstanceDestroyedEventHandlerArgs args)
		{
			CharacterLogicUseCase.CommunicationComponent.UnSubscribeFromEvent<AddForceEventArgs>(
				"AddForceToPlayerCharacter", OnAddForceToPlayerCharacter);
		}

		private void OnCharacterKilled(object sender, CharacterKilledEventArgs args)
		{
			CharacterLogicUseCase.CommunicationComponent.BroadcastEvent("PlayerCharacterKilled",
																		  new CharacterKilledEventArgs(this));
		}

		private void OnCharacterRespawned(object sender, CharacterRespawnedEventArgs args)
		{
			CharacterLogicUseCase.CommunicationComponent.BroadcastEvent("PlayerCharacterRespawned",
																		  new CharacterRespawnedEventArgs(this));
		}
	}
}
