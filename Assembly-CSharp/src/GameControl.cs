/*
 * At scene start, spawns the player character through the Facade singleton, at StartSpawnLocation
 * when one is set, and makes the camera follow it. After each death it calls
 * RespawnPlayerCharacter once RespawnDelay seconds have passed.
 */
using UnityEngine;
using CharacterLogic.Interface.Args;
using Facade.Implementation;
using ControlsLogic.Implementation.Controls.Camera;

public class GameControl : MonoBehaviour
{
	public Transform StartSpawnLocation;
	public UnityAdapter.Args.ApplicationCoreConfig config;
	
	public float RespawnDelay = 1.0f;

	private void InstanceOnCharacterKilled (object sender, CharacterKilledEventArgs args)
	{
		// Invoke looks the method up by name, so renaming RespawnCharacter breaks respawning.
		this.Invoke ("RespawnCharacter", this.RespawnDelay);
	}

	private void RespawnCharacter ()
	{
		Facade.Implementation.Facade.Instance.RespawnPlayerCharacter (Vector3.zero);
	}
	
	void Start ()
	{		
		if(StartSpawnLocation)
		{
			Facade.Implementation.Facade.Instance.SpawnNewPlayerCharacter (StartSpawnLocation.position);
		}
		else
		{
			Facade.Implementation.Facade.Instance.SpawnNewPlayerCharacter ();
		}
	
		Facade.Implementation.Facade.Instance.CameraFollowTarget (
			Facade.Implementation.Facade.Instance.PlayerCharacterInstance.CharacterTransform);

		Facade.Implementation.Facade.Instance.PlayerCharacterInstance.CharacterKilled += InstanceOnCharacterKilled;
	}	
}
