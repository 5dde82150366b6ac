/*
 * Each frame, shows the player's health fraction, read through the Facade, as the fill of the
 * attached UIFilledSprite.
 */
using UnityEngine;
using ItemLogic.Interface.EventArguments;
using Facade.Implementation;
using CharacterLogic.Interface;

[RequireComponent(typeof(UIFilledSprite))]
public class HealthHUD : MonoBehaviour
{
	UIFilledSprite filledSprite;
	public float HealthWarningUnderLifePercent = 30.0f;
		
	void Start ()
	{
		filledSprite = GetComponent<UIFilledSprite>();	
	}

	void Update ()
	{		
		ICharacter playerCharacter = Facade.Implementation.Facade.Instance.PlayerCharacterInstance;
		float currentHealth = playerCharacter.CharacterHealthProperty.Health;
		float maxHealth = playerCharacter.CharacterHealthProperty.MaxHealth;
		
		float lifeFraction = currentHealth/maxHealth;
		
		filledSprite.fillAmount = lifeFraction;
		
		// The threshold is a percent and the fraction runs from 0 to 1; e.g. 30 becomes 0.3, so 25
		// of 100 health gives 0.25 and turns the bar red.
		if(lifeFraction < HealthWarningUnderLifePercent / 100)
		{
			filledSprite.color = Color.red;
		}	
		else
		{	
			filledSprite.color = Color.white;			
		}
	}
}
