/*
 * Holds tuning values for three wave components and a drag factor for other code to read; Start
 * makes the required BoxCollider a trigger.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class WaterSurface : MonoBehaviour {
	public float waveFreq1;
	public float waveXMotion1 = 0.08f;
	public float waveYMotion1 = 0.015f;

	public float waveFreq2 = 1.3f;
	public float waveXMotion2 = 0.025f;
	public float waveYMotion2 = 0.1f;
	
	public float waveFreq3 = 0.3f;
	public float waveXMotion3 = 0.125f;
	public float waveYMotion3 = 0.03f;

	public int waterDragFactor = 8;
		
	void Start() {
		collider.isTrigger = true;
	}
}
