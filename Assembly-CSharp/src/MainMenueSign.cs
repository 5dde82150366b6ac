/*
 * Menu sign that plays the optional click and hover sounds through its AudioSource and keeps
 * CfgSignLights on only while the mouse is over its collider. The handlers are virtual so
 * NewGameSign can add to them.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(AudioSource))]
public class MainMenueSign : MonoBehaviour
{
	public AudioClip CfgOnClickSound;
	public AudioClip CfgOnOverSound;
	public Light[] CfgSignLights;

	protected virtual void OnMouseDown ()
	{
		if (CfgOnClickSound)
		{
			GetComponent<AudioSource>().PlayOneShot(CfgOnClickSound);
		}
	}
	
	protected virtual void OnMouseEnter ()
	{
		if (CfgOnOverSound)
		{
			GetComponent<AudioSource>().PlayOneShot(CfgOnOverSound);
		}
		
		foreach (Light lightComp in CfgSignLights) 
		{							
			lightComp.enabled = true;
		}	
	}
	
	protected virtual void OnMouseExit ()
	{
		foreach (Light lightComp in CfgSignLights) 
		{							
			lightComp.enabled = false;
		}
	}
}
