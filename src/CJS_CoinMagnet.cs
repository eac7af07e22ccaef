/*
 * Sits 5 units ahead of the player and speeds up any Coin or ChildCoin carrying a MagnetMovement
 * that enters its trigger. Awake subscribes to the jetski-loaded event and OnDestroy unsubscribes.
 * A newly loaded jetski becomes both this object's reference and the static target shared by every
 * MagnetMovement.
 */
using UnityEngine;

public class CJS_CoinMagnet : MonoBehaviour 
{
	private Transform m_playerTransform;

	// Use this for initialization
	void Awake () 
	{
		GameController.OnNewJetskiLoaded += OnNewJetskiLoaded;
	}

	// Use this for initialization
	void Start () 
	{
		m_playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		transform.position = m_playerTransform.position + m_playerTransform.forward * 5.0f;
	}

	void OnDestroy()
	{
		GameController.OnNewJetskiLoaded -= OnNewJetskiLoaded;
	}
	
	void OnTriggerEnter (Collider other) {

		if( other.gameObject.tag == "ChildCoin" || other.gameObject.tag == "Coin" )
		{
			MagnetMovement magneticCoin = other.gameObject.GetComponent<MagnetMovement>();
			if( magneticCoin != null )
			{
				// Sets the coin to 1.5 times the player's speed; for example, 20 units/s gives 30.
				magneticCoin.m_speed = m_playerTransform.rigidbody.velocity.magnitude * 1.5f;
			}
		}
	
	}

	void OnNewJetskiLoaded(GameObject newJetski)
	{
		m_playerTransform = newJetski.transform;
		MagnetMovement.m_targetTransform = m_playerTransform;
	}
}
