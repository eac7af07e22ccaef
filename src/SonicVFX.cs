/*
 * Spins its object about a chosen axis at an angle of speed times elapsed time in degrees. When
 * m_scale is set, it also jitters the uniform scale between 1.95 and 2.05 each frame.
 */
using UnityEngine;

public class SonicVFX : MonoBehaviour 
{
	private Transform m_transform;
	public float m_rotateSpeed = 1.0f;
	public Vector3 m_rotateAxis = Vector3.forward;
	public bool m_scale = true;

	// Use this for initialization
	void Start () 
	{
		m_transform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_transform.localRotation = Quaternion.AngleAxis(m_rotateSpeed * Time.time, m_rotateAxis);
		if (m_scale)
		{
			float scale =  Random.Range(0.95f, 1.05f) + 1.0f;
			m_transform.localScale = new Vector3(scale, scale, scale);
		}
	}
}
