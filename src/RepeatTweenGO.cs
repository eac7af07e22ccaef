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
		// Stops any punch still running on this object.
		iTween.Stop (this.gameObject);
	}

	void Start ()
	{
	}
}
