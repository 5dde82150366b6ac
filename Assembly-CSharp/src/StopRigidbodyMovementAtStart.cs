/*
 * Zeroes the Rigidbody's linear velocity once, 0.1 seconds after the object starts.
 */
using UnityEngine;
using System.Collections;

public class StopRigidbodyMovementAtStart : MonoBehaviour
{
	IEnumerator Start ()
	{
		yield return new WaitForSeconds (0.1f);
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
}
