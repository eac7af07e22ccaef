using UnityEngine;

public class AdLoadIndicator : MonoBehaviour
{
	Transform m_mytransform;

	// Use this for initialization
	void Start ()
	{
		m_mytransform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Spins in place at 200 degrees per second around the negative forward axis.
		m_mytransform.RotateAround(m_mytransform.position, -Vector3.forward, 200.0f * Time.deltaTime);
	}
}
