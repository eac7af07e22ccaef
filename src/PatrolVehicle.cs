using UnityEngine;

/// <summary>
/// One police boat of the patrol: while shaking (after the jet ski stumbles) its body rocks from side
/// to side.
/// </summary>
public class PatrolVehicle : MonoBehaviour
{
	public bool m_isShaking;
	public float m_shakeAngle = 8.0f;
	public float m_shakeSpeed = 20.0f;

	Quaternion m_initLocalRotation;

	void Awake()
	{
		m_initLocalRotation = transform.localRotation;
	}

	void Update()
	{
		if(m_isShaking)
		{
			transform.localRotation = m_initLocalRotation * Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time * m_shakeSpeed) * m_shakeAngle);
		}
	}

	public void ResetComponent()
	{
		m_isShaking = false;
		transform.localRotation = m_initLocalRotation;
	}
}
