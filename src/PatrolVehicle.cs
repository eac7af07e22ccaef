using UnityEngine;

/// <summary>
/// One police boat of the patrol, which steers and tilts it: while shaking (its lunge at the jet ski
/// has reached it) the boat's body rocks from side to side.
/// </summary>
public class PatrolVehicle : MonoBehaviour
{
	public bool m_isShaking;
	public Transform m_body;
	public float m_shakeAngle = 8.0f;
	public float m_shakeSpeed = 20.0f;

	void Update()
	{
		m_body.localRotation = m_isShaking ? Quaternion.Euler(0f, 0f, Mathf.Sin(Time.time * m_shakeSpeed) * m_shakeAngle) : Quaternion.identity;
	}

	public void ResetComponent()
	{
		m_isShaking = false;
		m_body.localRotation = Quaternion.identity;
	}
}
