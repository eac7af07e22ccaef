/*
 * Scrolls this object upward each frame until its local height reaches 4000; ResetPage moves it
 * back to -150.
 */
using UnityEngine;

public class AboutTextPageHandler : MonoBehaviour {

    public void ResetPage()
    {
        transform.localPosition = new Vector3(0, -150, 0);
    }
	void Update () {
	    if(transform.localPosition.y < 4000)
        {
        transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.up * 15, Time.deltaTime/10);
        }
	}
}
