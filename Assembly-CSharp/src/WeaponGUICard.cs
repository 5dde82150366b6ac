/*
 * Drives the HUD card for the weapon named WeaponName. Start records the card's and GhostSprite's
 * resting scale and local position, derives the selected ones, and subscribes to the Facade's
 * WeaponActivated and InventoryContentChanged events, so both handlers rely on Start having run.
 * Activating this weapon grows and lifts both sprites and, if it uses ammo, turns on per-frame
 * ammo polling; activating another returns them and stops polling. The fill shows ammo read by
 * name through the Facade's GetItem.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using ItemLogic.Interface.EventArguments;
using Facade.Implementation;
using CharacterLogic.Interface;
using Inventory.Args;
using System.Collections.Generic;

[RequireComponent(typeof(UIFilledSprite))]
public class WeaponGUICard : MonoBehaviour
{
	public string WeaponName;			
	public Vector3 MovementAnimationPositionDelta = Vector3.up;
	public float MovementAnimationTime = 0.5f;	
	public float SizeAnimationTime = 0.5f;	
	public Transform GhostSprite;	
	
	Hashtable animatePositionHashtable;
	private Vector3 initialScale, initialPosition, initialScaleGhost, initialPositionGhost;
	private Vector3 weaponSelectedScale, weaponSelectedPosition, weaponSelectedScaleGhost, weaponSelectedPositionGhost;
	private UIFilledSprite sprite;
	/// <summary>
	/// Once true, inventory changes are ignored; set by the first inventory change that adds this
	/// weapon or by a first selection.
	/// </summary>
	private bool pictureInitialized;	
	private bool updateAmmo;
	private bool selected;	
	/// <summary>
	/// Highest ammo seen, used as the full mark; it starts at 0 and only grows, e.g. after 30
	/// rounds were seen, 15 left fills half the bar.
	/// </summary>
	private int maxAmmo;
	
	void AnimatePosition(Vector3 filledSpritePosition, Vector3 ghostSpritePosition)
	{			
		// The shared table's position key is rewritten before each MoveTo; islocal makes the
		// targets local positions, matching those recorded in Start.
		this.animatePositionHashtable["position"] = filledSpritePosition;		
		iTween.MoveTo(gameObject, this.animatePositionHashtable);
		
		this.animatePositionHashtable["position"] = ghostSpritePosition;				
		iTween.MoveTo(GhostSprite.gameObject, this.animatePositionHashtable);
	}
	
	void AnimateScale(Vector3 filledSpriteSize, Vector3 ghostSpriteSize)
	{	
		iTween.ScaleTo(gameObject, filledSpriteSize, SizeAnimationTime);
		iTween.ScaleTo(GhostSprite.gameObject, ghostSpriteSize, SizeAnimationTime);
	}
	
	void OnInventoryContentChanged(InventoryContentChangedEventArgs args)
	{
		if(pictureInitialized)
			return;
			
		List<string> items = args.AddedItems.Select(x => x.ItemName).ToList();
		
		if(items.Contains (WeaponName))
		{
			UpdateAmmo();
			pictureInitialized = true;
		}	
	}
	
	void OnWeaponActivated(WeaponActivatedEventArgs args)
	{
		string activatedWeaponName = args.ActivatedWeapon.ItemName;
		bool weaponRequiresAmmo = args.ActivatedWeapon.RequiresAmmo;
		
		if(WeaponName == activatedWeaponName)
		{				
			AnimateScale(weaponSelectedScale, weaponSelectedScaleGhost);
			AnimatePosition(weaponSelectedPosition, weaponSelectedPositionGhost);
		
			// Ammo is polled each frame only while the card is selected; a weapon that needs no
			// ammo shows a full bar.
			if(weaponRequiresAmmo)
			{
				updateAmmo = true;
			}
			else
			{
				sprite.fillAmount = 1;
			}
		
			pictureInitialized = true;
			selected = true;
		}
		else
		{	
			// Only the previously selected card animates back; resting cards stay still, and
			// polling stops either way.
			if(selected)
			{
				AnimateScale(initialScale, initialScaleGhost);
				AnimatePosition(initialPosition, initialPositionGhost);
				selected = false;
			}
			
			updateAmmo = false;
		}		
	}

	void OnDestroy ()
	{
		// Releases the subscriptions made in Start with the same handlers.
		Facade.Implementation.Facade.Instance.UnSubscribeFromEvent<WeaponActivatedEventArgs> ("WeaponActivated", OnWeaponActivated);
		Facade.Implementation.Facade.Instance.UnSubscribeFromEvent<InventoryContentChangedEventArgs>("InventoryContentChanged", OnInventoryContentChanged);
	}

	void Start ()
	{
		sprite = GetComponent<UIFilledSprite>();
		
		Facade.Implementation.Facade.Instance.SubscribeToEvent<WeaponActivatedEventArgs> ("WeaponActivated", OnWeaponActivated);		
		Facade.Implementation.Facade.Instance.SubscribeToEvent<InventoryContentChangedEventArgs>("InventoryContentChanged", OnInventoryContentChanged);
		
		initialScale = transform.localScale;
		// Selected means 1.2 times the resting scale and the resting position plus
		// MovementAnimationPositionDelta; e.g. scale 1 with delta up gives 1.2 and one unit
		// higher.
		weaponSelectedScale = initialScale * 1.2f;
		initialScaleGhost = GhostSprite.transform.localScale;
		weaponSelectedScaleGhost = initialScaleGhost * 1.2f;
		
		initialPosition = transform.localPosition;
		weaponSelectedPosition = initialPosition + MovementAnimationPositionDelta;
		initialPositionGhost = GhostSprite.localPosition;
		weaponSelectedPositionGhost = initialPositionGhost + MovementAnimationPositionDelta;
		
		sprite.fillAmount = 0;
		
		animatePositionHashtable = iTween.Hash(
			"time", MovementAnimationTime,
			"islocal", true
			);		
	}
	
	void Update ()
	{
		if(!updateAmmo) return;
			
		UpdateAmmo();
	}
	
	void UpdateAmmo()
	{
		// The cast result is dereferenced directly, so WeaponName must name an item that the
		// Facade returns as an IWeapon.
		Inventory.ItemTypes.IWeapon weapon = Facade.Implementation.Facade.Instance.GetItem(WeaponName) as Inventory.ItemTypes.IWeapon;
		
		if(!weapon.RequiresAmmo)
		{
			sprite.fillAmount = 1.0f;
			return;
		}
		
		if(weapon.Ammo > maxAmmo) maxAmmo = weapon.Ammo;
		
		// Zero is handled apart, so a maxAmmo of 0 is never used as a divisor.
		if(weapon.Ammo != 0)
			sprite.fillAmount = (float)weapon.Ammo / maxAmmo;
		else
			sprite.fillAmount = 0;
	}
}
