/*
 * Starts a Flurry session on Android as soon as this object awakes.
 */
using UnityEngine;

public class FlurryInit : MonoBehaviour
{
	void Awake() 
	{
		FlurryAndroid.onStartSession( "YOUR_FLURRY_API_KEY", false, false );
	}
}
