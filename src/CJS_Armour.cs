/*
 * Places itself 2.5 units ahead of the Player-tagged object at Start. For each obstacle-layer
 * object entering its trigger, it switches off that object's collider and gravity for half a
 * second, then restores them and reports the hit to ControlSystem with the flag set to true.
 */
using UnityEngine;
using System.Collections;

public class CJS_Armour : MonoBehaviour {

	private Transform m_playerTransform;

	// Use this for initialization
	void Start () {
		m_playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		transform.position = m_playerTransform.position + m_playerTransform.forward * 2.5f;
	
	}
	
	void OnTriggerEnter (Collider other) {

		Debug.Log("CJS_Armour OnTriggerEnter");

		if (other.gameObject.layer == Tags.cObstacleLayer)
		{
			StartCoroutine(HandleObstacle(other.gameObject));
		}
	}

	IEnumerator HandleObstacle(GameObject obstacle)
	{
		if( obstacle.rigidbody )
		{
			obstacle.rigidbody.useGravity = false;
		}
		obstacle.GetComponent<Collider>().enabled = false;
		yield return new WaitForSeconds (0.5f);
		obstacle.GetComponent<Collider>().enabled = true;
		if( obstacle.rigidbody )
		{
			obstacle.rigidbody.useGravity = true;
		}
		
		ControlSystem.SharedInstance().OnCollision( obstacle, true );

		yield break;
	}

}
