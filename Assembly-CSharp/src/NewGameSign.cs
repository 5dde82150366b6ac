/*
 * Loads CfgLevelName once, on a click of this sign or on Fire1 or the controller firing axis from
 * anywhere; loadingLevel blocks a second load call.
 */
using UnityEngine;

public class NewGameSign : MainMenueSign
{
	private bool loadingLevel;
	public string CfgLevelName;

	void Update ()
	{
		if(!this.loadingLevel)
		{
			if (Input.GetButtonDown ("Fire1") || Input.GetAxis ("ControllerFiringAxis") > 0.0f)
			{
				this.loadingLevel = true;
				Application.LoadLevel (this.CfgLevelName);
			}	
		}
	}

	protected override void OnMouseDown ()
	{
		base.OnMouseDown ();
		if(!this.loadingLevel)
		{
			this.loadingLevel = true;
			Application.LoadLevel (this.CfgLevelName);
		}
	}
}
