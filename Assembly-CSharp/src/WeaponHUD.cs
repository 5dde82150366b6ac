/*
 * Each frame, writes the active weapon's name and ammo count, read from the Facade singleton, into
 * the attached UILabel.
 */
using Facade.Implementation;
using Inventory.ItemTypes;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class WeaponHUD : MonoBehaviour {
	private UILabel label;

	private void Start() {
		label = GetComponent<UILabel>();
	}

	private void Update() {
		IWeapon weapon = Facade.Implementation.Facade.Instance.ActiveWeapon;

		// With no active weapon, the label keeps whatever text it last showed.
		if (weapon == null) return;

		// Weapons that don't need ammo show INFINITE instead of a count.
		if (weapon.RequiresAmmo)
			label.text = string.Format("{0}\nAmmo: {1}", weapon.ItemName, weapon.Ammo);
		else
			label.text = string.Format("{0}\nAmmo: INFINITE", weapon.ItemName);

	}
}
