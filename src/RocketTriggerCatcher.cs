/*
 * Deactivates its own object on its first collision of any kind.
 */
using UnityEngine;

public class RocketTriggerCatcher : MonoBehaviour 
{

	void OnCollisionEnter(Collision collision)
	{
		gameObject.SetActive(false);
	}
}
