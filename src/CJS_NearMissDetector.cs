/*
 * Flags an obstacle entering the trigger unless the jetski is invincible. When the obstacle
 * leaves, it reports a near miss to ControlSystem if the flag is still set and the jetski is
 * neither blinking nor dead. CancelNearMiss, reached through the collision handler's broadcast,
 * clears the flag when there is a real hit.
 */
using UnityEngine;

public class CJS_NearMissDetector : MonoBehaviour {

	bool m_isNearMiss = false;
	private JetSki m_jetski;
	

	// Use this for initialization
	void Start () {
		Reset ();

		m_jetski = transform.root.GetComponent<JetSki>();
	}
	
	void OnTriggerEnter( Collider other ) {
		
		if( other.gameObject.layer == Tags.cObstacleLayer && !m_jetski.IsInvinsible())
		{
            m_isNearMiss = true;
		}
	}
	
	void OnTriggerExit( Collider other ) {
		
		if( m_isNearMiss && other.gameObject.layer == Tags.cObstacleLayer && !m_jetski.IsBlinking() 
			&& !m_jetski.IsPlayerDead())
		{
			ControlSystem.SharedInstance().OnNearMiss( other.gameObject);
			m_isNearMiss = false;
		}
	}



	public void CancelNearMiss()
	{
		m_isNearMiss = false;
	}


	public void Reset()
	{
		m_isNearMiss = false;
	}

}
