/*
 * Holds the active weapon's model: on each WeaponActivated event from the Facade, the weapon's
 * GameObject is reparented under this transform and snapped to it. Subscriptions are made in Start
 * and released in OnDestroy with the same handlers.
 */
using UnityEngine;
using Communication.Implementation;
using Communication.Interface;
using Facade.Implementation;
using ItemLogic.Interface.EventArguments;

public class WeaponRotationPoint : MonoBehaviour 
{	
	private Transform _activeWeapon;

	void LateUpdate()
	{		
	}
	
	void OnDestroy()
	{
		Facade.Implementation.Facade.Instance.UnSubscribeFromEvent<WeaponActivatedEventArgs> ("WeaponActivated", WeaponActivatedEventHandler);
		Facade.Implementation.Facade.Instance.UnSubscribeFromEvent<WeaponDeactivatedEventArgs> ("WeaponDeActivated", WeaponDeactivatedEventHandler);
	}
	
	void Start ()
	{
		Facade.Implementation.Facade.Instance.SubscribeToEvent<WeaponActivatedEventArgs> ("WeaponActivated", WeaponActivatedEventHandler);
		Facade.Implementation.Facade.Instance.SubscribeToEvent<WeaponDeactivatedEventArgs> ("WeaponDeActivated", WeaponDeactivatedEventHandler);
	}

	void WeaponActivatedEventHandler (WeaponActivatedEventArgs e)
	{
		this._activeWeapon = e.ActivatedWeapon.GameObjectReference.transform;
		this._activeWeapon.parent = this.transform;
		// Zero local position and identity local rotation make the weapon follow this point's
		// position and rotation exactly.
		this._activeWeapon.localPosition = Vector3.zero;
		this._activeWeapon.localRotation = Quaternion.identity;
	}

	void WeaponDeactivatedEventHandler (WeaponDeactivatedEventArgs e)
	{		
		
	}
}
