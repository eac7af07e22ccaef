using UnityEngine;
using System.Collections;

public class RepeatTweenGO : MonoBehaviour
{

	/// <summary>
	/// Each enable starts a loop that punches the scale once every second.
	/// </summary>
	void OnEnable ()
	{
		StartCoroutine (RepeatTweenCoroutine (1f));
	}

	IEnumerator RepeatTweenCoroutine (float timeInterval)
	{
		while (true) {
			yield return new WaitForSeconds (timeInterval);
			iTween.PunchScale (this.gameObject, new Vector3 (0.19f, 0.19f, 0), 0.7f);
		}
	}

	void OnDisable ()
	{
		// Stops the loop, which the next enable starts again, and any punch still running on this object.
		StopAllCoroutines ();
		iTween.Stop (this.gameObject);
	}

	void Start ()
	{
	}
}
