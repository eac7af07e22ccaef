/*
 * Holds a Vserv zone ID and records which ad event happened last.
 */
using UnityEngine;
using System;

public class VservManager : MonoBehaviour {

	private const string m_vserZoneID = "YOUR_VSERV_ZONE_ID";

	
	
	/// <summary>
	/// Starts as "No Events" and is overwritten by whichever handler ran most recently.
	/// </summary>
	string eventString = "No Events";
	void Start () 
	{
	}
	
	/// <summary>
	/// The handlers use the EventHandler signature, so they can be subscribed to ad events.
	/// </summary>
	private void HandleNoFill(object sender, EventArgs e)
	{

		eventString = "HandleNoFill";
	}
	
	private void HandleAdError(object sender, EventArgs e)
	{

		eventString = "HandleAdError";
	}
	
	private void HandleAdClosed(object sender, EventArgs e)
	{

		eventString = "HandleAdClosed";
	}
	//For Interstitial

	static public void LoadInterstitial()
	{
	
		
	}
	static public void ShowInterstitial()
	{
		
	}

}
