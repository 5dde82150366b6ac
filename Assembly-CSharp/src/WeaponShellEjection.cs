/*
 * Emits shell particles from the configured legacy ParticleEmitter each time the Weapon on the
 * same object raises WeaponEffectsExecuted; the handler is attached in Start.
 */
using UnityEngine;
using ItemLogic.Implementation.Items.Weapons.Base;

[RequireComponent(typeof(Weapon))]
public class WeaponShellEjection : MonoBehaviour
{	
	public ParticleEmitter CfgShellParticleEffect;

	private void OnWeaponEffectsExecuted(object sender, Weapon.WeaponEffectsEventHandlerArgs args)
	{
		CfgShellParticleEffect.Emit();
	}
	
	// Use this for initialization
	void Start ()
	{
		gameObject.GetComponent<Weapon> ().WeaponEffectsExecuted += this.OnWeaponEffectsExecuted;
	}
}
