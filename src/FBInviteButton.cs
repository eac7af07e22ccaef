using UnityEngine;

public class FBInviteButton : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	// The check runs every frame, so the button hides as soon as the flag is set to 1, even
	// mid-session.
	if (PlayerPrefs.GetInt ("HasInvitedFreinds", 0)==1) {
		gameObject.SetActive (false);		
	}
	}
}
