/*
 * Manages one bomb's lifecycle. Drop clears the landing flag, and the first collision after that
 * schedules cleanup five seconds later. Explode plays the explosion and has its own delayed
 * cleanup. Both cleanups reattach the bomb under the helicopter, make it kinematic and deactivate
 * it.
 */
using UnityEngine;



public class Bomb : MonoBehaviour 
{
	public GameObject m_explosion;
	public bool m_hasHitTheGround;
	private Transform m_transform;
	public GameObject m_helicopter;

	public bool hasHitPlayer
	{
		get { return m_hasHitPlayer; }
		set { m_hasHitPlayer = value; }
	}


	/// <summary>
	/// Set by other code when the bomb hits the player; while it is true, landing cleanup skips the
	/// survive-bomb objective.
	/// </summary>
	private bool m_hasHitPlayer;

	// Use this for initialization
	void Awake()
	{
		m_transform = transform;
	}
	
	void Start () 
	{
		m_explosion.SetActive(false);
	}
	
	public void Drop()
	{
		m_hasHitTheGround = false;
	}

	void OnCollisionEnter(Collision collision)
	{
		// Only the first contact after Drop counts, so bounces and resting contacts don't
		// reschedule cleanup.
		if (!m_hasHitTheGround)
		{

			Debug.Log("bomb touched");
			m_hasHitTheGround = true;
			Invoke("RemoveBomb", 5.0f);
		}
	}
	
	void RemoveBomb()
	{
		if (gameObject.activeSelf)
		{
			// Kinematic again so the bomb rides with the helicopter instead of falling until the
			// next drop.
			gameObject.rigidbody.isKinematic = true;
			transform.parent = m_helicopter.transform;
			m_transform.localRotation = Quaternion.identity;
			m_transform.position = Vector3.zero;
			m_transform.localPosition = new Vector3(0.0f, -0.09649456f, 0.0f);

			if (!hasHitPlayer)
			{
				ControlSystem.SharedInstance().CheckObjectiveWithIntTarget(ActionType.kActionTypeSurviveBomb, "HeliAttack", 1, -1);
			}
			hasHitPlayer = false;
			gameObject.SetActive(false);
		}
	}


	public void Explode()
	{
		if (gameObject.activeSelf)
		{
			m_explosion.SetActive(true);
			m_explosion.particleSystem.Stop();
			m_explosion.particleSystem.Play();
			Invoke("PostExplosion", 5.0f);
		}
	}

	void PostExplosion()
	{
		gameObject.rigidbody.isKinematic = true;
		transform.parent = m_helicopter.transform;
		m_transform.localRotation = Quaternion.identity;
		m_transform.position = Vector3.zero;
		m_transform.localPosition = new Vector3(0.0f, -0.09649456f, 0.0f);
		m_explosion.SetActive(false);
		// Cleared here too: after a hit the explosion's cleanup may hide the bomb before its landing
		// cleanup runs.
		hasHitPlayer = false;
		gameObject.SetActive(false);
	}
}
