/*
 * Turns keyboard, mouse, CnControls and gamepad input into calls on the Facade singleton that
 * drives the player character. FixedUpdate handles horizontal movement, and Update handles
 * jumping, weapon cycling, firing and the grappling hook. Analog controller axes become press and
 * release edges through GetDigitalAxisInputDown and GetDigitalAxisInputUp, which share
 * axisDigitalStatus.
 */
using UnityEngine;
using System.Collections.Generic;
using Facade.Implementation;
using ItemLogic.Interface.Controls.Weapons;
using CharacterLogic.Interface;
using ItemLogic.Interface.EventArguments;

/// <summary>
/// Provides the reference implementation of player controls and is an example how to use the Facade interface.
/// </summary>
public class PlayerControls : MonoBehaviour
{
	/// <summary>
	/// After a switch the controller weapon axis is ignored this long, so holding it cycles about
	/// one weapon per 0.1 s instead of one per frame.
	/// </summary>
	private const float SwitchingWeaponsDelay = 0.1f;	
	
	private enum _currentMovement
	{
		MovingLeft,
		MovingRight,
		StandingStill
	}
	
	_currentMovement movement;
	bool switchingWeapons;

	private ItemLogic.Interface.EventArguments.IWeaponUsageArgs _defaultWeaponUsageArgsBeginToFire = new ItemLogic.Interface.EventArguments.WeaponUsageArgs (ItemLogic.Interface.EventArguments.FireingState.BeginFire);
	private ItemLogic.Interface.EventArguments.IWeaponUsageArgs _defaultWeaponUsageArgsEndFireing = new ItemLogic.Interface.EventArguments.WeaponUsageArgs (ItemLogic.Interface.EventArguments.FireingState.EndFire);

	private CharacterLogic.Interface.JumpArgs jumpArgsBegin = new CharacterLogic.Interface.JumpArgs(CharacterLogic.Interface.JumpArgs.JumpControlStatus.Begin);
	private CharacterLogic.Interface.JumpArgs jumpArgsEnd = new CharacterLogic.Interface.JumpArgs(CharacterLogic.Interface.JumpArgs.JumpControlStatus.End);

	/// <summary>
	/// Pressed state per axis name, added as false on first query; both helpers share one entry, so
	/// presses and releases of an axis alternate.
	/// </summary>
	private Dictionary<string, bool> axisDigitalStatus = new Dictionary<string, bool>();

	void FixedUpdate()
	{
		// Only deflection beyond ±0.9 moves; holding one direction sends nothing more, while
		// reversing sends the new direction at once.
		if (CnControls.CnInputManager.GetAxis("Horizontal") > 0.9f)
		{
			if (movement == _currentMovement.StandingStill || movement == _currentMovement.MovingLeft)
			{								
				movement = _currentMovement.MovingRight;
				Facade.Implementation.Facade.Instance.StartMoveRight();
				return;
			}
		}
		else
		if (CnControls.CnInputManager.GetAxis("Horizontal") < -0.9f)
		{
			if (movement == _currentMovement.StandingStill || movement == _currentMovement.MovingRight)
			{					
				movement = _currentMovement.MovingLeft;
				Facade.Implementation.Facade.Instance.StartMoveLeft();
				return;
			}
		}
		else
		{
			// Any value from -0.9 to 0.9, a half-pushed stick included, stops the character, and
			// StopMoving is sent on every such tick.
			movement = _currentMovement.StandingStill;
			Facade.Implementation.Facade.Instance.StopMoving();
			return;
		}
	}
	
	void Start()
	{		
		movement = _currentMovement.StandingStill;
	}
	
	/// <summary>
	/// Note: Supports only positive axis
	/// </summary>
	/// <returns>
	/// The digital axis input down.
	/// </returns>
	/// <param name='axisName'>
	/// Axis name.
	/// </param>
	private bool GetDigitalAxisInputDown(string axisName)
	{
		if (!axisDigitalStatus.ContainsKey(axisName))
		{
			axisDigitalStatus[axisName] = false;
		}
		
		// True only on the press edge: e.g. axis values 0, 0.6, 0.8 over three frames give false,
		// true, false, and no further press is reported until GetDigitalAxisInputUp sees the axis
		// at or below 0.
		if (axisDigitalStatus[axisName] == false && Input.GetAxis(axisName) > 0.0f)
		{
			axisDigitalStatus[axisName] = true;
			return true;
		}
	
		return false;
	}
	
	/// <summary>
	/// Note: Supports only positive axis
	/// </summary>
	/// <returns>
	/// The digital axis input up.
	/// </returns>
	/// <param name='axisName'>
	/// Axis name.
	/// </param>
	private bool GetDigitalAxisInputUp(string axisName)
	{
		if (!axisDigitalStatus.ContainsKey(axisName))
		{
			axisDigitalStatus[axisName] = false;
		}
		
		if (axisDigitalStatus[axisName] == true && Input.GetAxis(axisName) <= 0.0f)
		{
			axisDigitalStatus[axisName] = false;
			return true;
		}
	
		return false;
	}

	private void FinishWeaponSwitch()
	{
		this.switchingWeapons = false;
	}

	/// <summary>
	/// Unity update method, called each frame
	/// </summary>
	void Update()
	{		
		// The release check runs only when no press was seen, and || short-circuits, so a frame
		// with a Jump button press leaves the controller axis state untouched.
		if(CnControls.CnInputManager.GetButtonDown("Jump") || GetDigitalAxisInputDown("ControllerJumpAxis"))		
		{
			Facade.Implementation.Facade.Instance.Jump (jumpArgsBegin);
		}
		else
		if(CnControls.CnInputManager.GetButtonUp("Jump") || GetDigitalAxisInputUp("ControllerJumpAxis"))
		{				
			Facade.Implementation.Facade.Instance.Jump (jumpArgsEnd);
 		}
	
		//Select a weapon		
		if (Input.GetAxis("Mouse ScrollWheel") < 0f || (Input.GetButtonDown("CycleWeapon") && Input.GetAxisRaw("CycleWeapon") > 0) || (Input.GetAxis("ControllerWeaponChangeAxis") > 0f && !switchingWeapons))			
		{
			// The switchingWeapons guard covers only the controller axis; the wheel and the
			// CycleWeapon button can switch on every frame. The next branch is the same with signs
			// reversed.
			switchingWeapons = true;
			Facade.Implementation.Facade.Instance.SelectPreviousWeapon();
			this.Invoke ("FinishWeaponSwitch", SwitchingWeaponsDelay);
		}
		else
		if (Input.GetAxis("Mouse ScrollWheel") > 0f || (Input.GetButtonDown("CycleWeapon") && Input.GetAxisRaw("CycleWeapon") < 0) || (Input.GetAxis("ControllerWeaponChangeAxis") < 0f && !switchingWeapons))
		{
			switchingWeapons = true;
			Facade.Implementation.Facade.Instance.SelectNextWeapon();
			this.Invoke ("FinishWeaponSwitch", SwitchingWeaponsDelay);
		}
		
		//Fire primary weapon left mousebutton
		if(CnControls.CnInputManager.GetButtonDown("Fire1") || GetDigitalAxisInputDown("ControllerFiringAxis"))
		{			
			Facade.Implementation.Facade.Instance.UseCurrentWeapon (_defaultWeaponUsageArgsBeginToFire);
		}
		else
		if(CnControls.CnInputManager.GetButtonUp("Fire1") || GetDigitalAxisInputUp("ControllerFiringAxis"))
		{
			Facade.Implementation.Facade.Instance.UseCurrentWeapon (_defaultWeaponUsageArgsEndFireing);
		}
		
		// Fires the grappling hook without keeping it selected: remember the active weapon, select
		// the hook, send a begin-fire, then select the old weapon again, all in one frame.
		if (Input.GetButtonDown("FireGrapplingHook"))
		{
			// An ArgumentException from these Facade calls is ignored and ends the sequence at the
			// call that threw.
			try
			{
				string activeWeaponName = Facade.Implementation.Facade.Instance.ActiveWeapon.ItemName;
				Facade.Implementation.Facade.Instance.SelectWeapon("GrapplingHook");
				Facade.Implementation.Facade.Instance.UseCurrentWeapon (_defaultWeaponUsageArgsBeginToFire);
				Facade.Implementation.Facade.Instance.SelectWeapon(activeWeaponName);
			}
			catch(System.ArgumentException)
			{
			}			
		}	
	}
}
