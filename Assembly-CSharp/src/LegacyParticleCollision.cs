/*
 * Relays Unity's particle collision message to ParticleCollided subscribers, if any.
 */
using UnityEngine;
using System;

public class LegacyParticleCollision : MonoBehaviour 
{	
	public event Action ParticleCollided;

	void OnParticleCollision ()
	{
		if (this.ParticleCollided != null)
		{
			this.ParticleCollided ();
		}
	}
}
