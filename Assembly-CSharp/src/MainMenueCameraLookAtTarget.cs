/*
 * Each frame, places CfgTarget at the world point under the mouse, 30 units in front of the main
 * camera, clamped between CfgLowerLimit and CfgUpperLimit in x and y.
 */
using UnityEngine;

public class MainMenueCameraLookAtTarget : MonoBehaviour
{
	public Vector2 CfgLowerLimit;
	public Transform CfgTarget;
	public Vector2 CfgUpperLimit;

	void Start ()
	{		
	}
	
	void Update ()
	{
		CfgTarget.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 30));
		// A clamped axis also resets z to 0, so z keeps the projected depth only while the cursor
		// is inside the limits.
		if(CfgTarget.position.x > CfgUpperLimit.x)
		{
			CfgTarget.position = new Vector3(CfgUpperLimit.x, CfgTarget.position.y, 0);
		}
		else
		if(CfgTarget.position.x < CfgLowerLimit.x)
		{
			CfgTarget.position = new Vector3(CfgLowerLimit.x, CfgTarget.position.y, 0);
		}
		
		if(CfgTarget.position.y > CfgUpperLimit.y)
		{
			CfgTarget.position = new Vector3(CfgTarget.position.x, CfgUpperLimit.y, 0);
		}
		else
		if(CfgTarget.position.y < CfgLowerLimit.y)
		{
			CfgTarget.position = new Vector3(CfgTarget.position.x, CfgLowerLimit.y, 0);
		}
	}
}
