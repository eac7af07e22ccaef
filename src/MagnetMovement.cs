using UnityEngine;

/// <summary>
/// On a coin: once the coin magnet gives it a speed, the coin flies to the jet ski.
/// </summary>
public class MagnetMovement : MonoBehaviour
{
	public float m_speed;
	public static Transform m_targetTransform;

	// A coin taken from the pool again starts at rest.
	void OnEnable()
	{
		m_speed = 0f;
	}

	void Update()
	{
		if(m_speed > 0f && m_targetTransform != null)
		{
			transform.position = Vector3.MoveTowards(transform.position, m_targetTransform.position, m_speed * Time.deltaTime);
		}
	}
}
