/*
 * Whenever the Animation is idle, rolls each clip's possibility in array order and plays the first
 * that succeeds; if none succeeds, it tries again next frame.
 */
using UnityEngine;

public class MainMenuePlayerAnimation : MonoBehaviour
{
	public AnimationClip[] CfgAnimationClips;
	public float[] CfgAnimationPossibilities;

	void Start ()
	{		
	}
	
	void Update ()
	{
		if (GetComponent<Animation>().isPlaying)
			return;
		
		for (int i = 0; i < CfgAnimationPossibilities.Length; i++) 
		{							
			if(Random.Range(0.0f, 1.0f) <= CfgAnimationPossibilities[i])
			{			
				GetComponent<Animation>().clip = CfgAnimationClips [i];
				GetComponent<Animation>().Play();
				break;
			}
		}
	}
}
