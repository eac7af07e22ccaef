/*
 * Sways its object like something afloat by overwriting the local rotation every frame with sums
 * of three sine waves of game time.
 */
using UnityEngine;

public class Buoyancee : MonoBehaviour 
{
	// Transform
	private Transform m_transform; 
	// Sea parameters
	private float waveFreq1 = 5.5f;
	private float waveXMotion1 = 2.58f;
	private float waveYMotion1 = 2.015f;
	private float waveFreq2 = 4.7f;
	private float waveXMotion2 = 1.025f;
	private float waveYMotion2 = 1.51f;
	private float waveFreq3 = 7.3f;
	private float waveXMotion3 = 2.125f;
	private float waveYMotion3 = 1.53f;

	void Start()
	{
		// Get the transform
		m_transform = this.transform;
	}

	/// <summary>
	/// Pitch (x) sums the X amplitudes scaled by 0.2, and roll (z) sums the Y amplitudes unscaled,
	/// at the same three frequencies. Yaw stays 0, so any other local rotation is replaced.
	/// </summary>
	void Update() 
	{
		// Do the buoyance stuff
		m_transform.localRotation = Quaternion.Euler (
			(waveXMotion1*Mathf.Sin(waveFreq1*Time.time) 
			+ waveXMotion2*Mathf.Sin(waveFreq2*Time.time) 
			+ waveXMotion3*Mathf.Sin(waveFreq3*Time.time))*0.2f,
			0.0f,
			(waveYMotion1*Mathf.Sin(waveFreq1*Time.time) 
			+ waveYMotion2*Mathf.Sin(waveFreq2*Time.time) 
			+ waveYMotion3*Mathf.Sin(waveFreq3*Time.time))*1.0f
			);
	}
}
