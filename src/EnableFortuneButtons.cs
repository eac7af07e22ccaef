using UnityEngine;

public class EnableFortuneButtons : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// On every platform except Android this object hides itself at start.
		if (Application.platform!=RuntimePlatform.Android)
						gameObject.SetActive (false);
	}

}
