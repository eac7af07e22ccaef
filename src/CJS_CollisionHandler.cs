/*
 * Routes the jetski's physical contacts. Obstacle hits go to ControlSystem and the
 * obstacle-collision event, bomb hits explode the bomb and kill the player, and leaving a
 * Jump-tagged collider starts an air jump. m_lastGOCollided keeps the parent of the last reported
 * obstacle, so that obstacle is reported once until Reset runs or a different parent is hit.
 */
using UnityEngine;

public class CJS_CollisionHandler : MonoBehaviour {
	
	private JetSki m_jetski;
	private ControlSystem m_controlSystem;
	public GameObject m_lastGOCollided = null;
	private healthbarnotification m_healthbarNotification;

	void Awake()
	{
		m_controlSystem = ControlSystem.SharedInstance();
	}

	void Start() {
		m_jetski = gameObject.GetComponent<JetSki>();
		Reset();

		m_healthbarNotification = GameObject.Find("HealthBarNotification").GetComponent("healthbarnotification") as healthbarnotification;
	}

	void OnCollisionEnter(Collision col) {

		// This runs for any collision at all, whenever the notification's count is zero.
		if ( m_healthbarNotification.count == 0 ) {
			m_healthbarNotification.ShowNotification();
		}
		//this could be just a physical trigger, so we dont want to check overall collision
		if( col.gameObject.layer  == Tags.cObstacleLayer  ) {
			//restore gui 
			BroadcastMessage("CancelNearMiss",null,SendMessageOptions.DontRequireReceiver);
			// Hits are compared by parent, so several colliders under one obstacle count as a
			// single hit. The collider must have a parent.
			GameObject collidedParent = col.collider.transform.parent.gameObject;
			if( collidedParent != m_lastGOCollided)
			{
				GameObject collidedObject = col.gameObject;
				m_controlSystem.OnCollision( collidedObject,false);
				if(JetSki.OnCollisionWithObstacle!=null)
				{
						JetSki.OnCollisionWithObstacle();
				}

				m_lastGOCollided = collidedParent;
			}

			// Police stumbling runs on every obstacle contact, repeated hits included.
			PolicePatrol polPatrol = PolicePatrol.SingleInstance();
			if( null != polPatrol )
			{
				polPatrol.OnStumbling( );
			}
		}
		//check for bomb 
		else if( col.gameObject.layer == Tags.cBombLayer ) {
			Bomb bomb = col.gameObject.GetComponent<Bomb>();
			bomb.Explode();
			bomb.hasHitPlayer = true;
			m_jetski.Kill();
		}
	}

	void OnCollisionExit(Collision col)
	{
		//this handling is really jump specific
		if( col.gameObject.tag == "Jump") {
			m_jetski.InAirJump();
		}
	}

	public void Reset()
	{
		enabled = true;
		m_lastGOCollided = null;
	}
}
