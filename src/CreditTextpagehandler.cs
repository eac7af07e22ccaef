/*
 * Scrolls the credits text upward each frame until its local y reaches 4000; ResetPage moves it
 * back to the start.
 */
using UnityEngine;

public class CreditTextpagehandler : MonoBehaviour {
	
	public void ResetPage()
	{
		transform.localPosition = new Vector3(0f,-150f,0f);
	}
	void Update () {
		if(transform.localPosition.y<4000)
			transform.position = Vector3.MoveTowards(transform.position,transform.position+transform.up*15f,Time.deltaTime/10f);
	}
}
