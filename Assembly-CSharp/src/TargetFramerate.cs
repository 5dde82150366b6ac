/*
 * On Awake, asks Unity to aim for 50 frames per second.
 */
using UnityEngine;

public class TargetFramerate : MonoBehaviour
{
	void Awake ()
	{
		Application.targetFrameRate = 50;
	}
}
