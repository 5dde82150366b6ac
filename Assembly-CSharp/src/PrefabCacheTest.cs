/*
 * Stress-tests the prefab cache: from Start, every 0.05 s SpawnNewPrefab places pairs of
 * TestPrefab1 and TestPrefab2 at random points up to 10 units from the origin, re-rolling the loop
 * bound each pass. ReusablePrefabTest is a cached prefab whose Restart reactivates it, clears its
 * Rigidbody motion, adds a random push and spin, and schedules DeactivatePrefab by name after 3 s.
 */
using UnityEngine;
using System;
using PrefabCache;

public class PrefabCacheTest : MonoBehaviour
{	
	public ReusablePrefab TestPrefab1;
	public ReusablePrefab TestPrefab2;
	
	private void SpawnNewPrefab()
	{
		for(int i = 0; i < UnityEngine.Random.Range(0, 10); i ++)
		{
			PrefabCache.PrefabCache.Instance.Instantiate(TestPrefab1, UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(-10f, 10f));
			PrefabCache.PrefabCache.Instance.Instantiate(TestPrefab2, UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(-10f, 10f));
		}
	}
	
	void Start ()
	{	
		InvokeRepeating("SpawnNewPrefab", 0.0f, 0.05f);
	}
}
public class ReusablePrefabTest : ReusablePrefab
{		
	public override void Restart ()
	{		
		gameObject.SetActive(true);
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;	
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		
		GetComponent<Rigidbody>().AddForce(UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(-30f, 30f), ForceMode.VelocityChange);
		GetComponent<Rigidbody>().AddTorque(UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(-50f, 50f), ForceMode.VelocityChange);
						
		Invoke ("DeactivatePrefab", 3.0f);
	}
}
