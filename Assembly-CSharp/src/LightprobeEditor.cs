/*
 * Replaces the probe positions of the LightProbeGroup on this object with points around every
 * static light in the scene plus the AdditionalManualProbePositions list. It runs in edit mode,
 * but positions change only when UpdateLightProbePositions is called.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LightprobeEditor : MonoBehaviour
{
	public Vector3[] AdditionalManualProbePositions;
	public int ColumnsY = 1;
	public int DepthZ = 2;
	public float DistanceX = 1f;
	public float DistanceY = 1f;
	public float DistanceZ = 1f;
	public int RowsX = 1;

	public void UpdateLightProbePositions ()
	{
		List<Vector3> positions = new List<Vector3>();
		
		Light[] lights = FindObjectsOfType(typeof(Light)) as Light[];
		foreach(Light light in lights)
		{							
			if (light.gameObject.isStatic)
			{
				// Each static light gets eleven probes: its own position, two along world -Z, and
				// two each way along world Y and X; e.g. range 10 puts them 5 and 11 units away.
				positions.Add(light.transform.position);
				positions.Add(light.transform.position - Vector3.forward * (light.range / 2.0f));
				positions.Add(light.transform.position - Vector3.forward * (light.range + 1.0f));

				positions.Add(light.transform.position + Vector3.up * (light.range / 2.0f));
				positions.Add(light.transform.position - Vector3.up * (light.range / 2.0f));
				positions.Add(light.transform.position + Vector3.up * (light.range + 1.0f));
				positions.Add(light.transform.position - Vector3.up * (light.range + 1.0f));

				positions.Add(light.transform.position + Vector3.right * (light.range / 2.0f));
				positions.Add(light.transform.position - Vector3.right * (light.range / 2.0f));
				positions.Add(light.transform.position + Vector3.right * (light.range + 1.0f));
				positions.Add(light.transform.position - Vector3.right * (light.range + 1.0f));
			}						
		}	

		positions.AddRange(AdditionalManualProbePositions);

		GetComponent<LightProbeGroup>().probePositions = positions.ToArray();
	}

	void Start ()
	{
	}
}
