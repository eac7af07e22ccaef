/*
 * Handles InMobi interstitial ads on Android. Awake initializes the SDK with the Android app ID.
 * The static load and show calls first ask the shared AdsInterface whether InMobi ads are allowed.
 */
using UnityEngine;
using System;

public class InMobManager : MonoBehaviour {

	static string m_inmobiAndroidappID = "YOUR_INMOBI_ANDROID_APP_ID";
	static string m_inmobiIOSappID = "YOUR_INMOBI_IOS_APP_ID";
	static string m_inmobiNokiaXSappID = "YOUR_INMOBI_NOKIA_XS_APP_ID";

	void Awake()
	{

		InMobiAndroid.initialize(m_inmobiAndroidappID);
	}

	//For Interstitial
	static public void LoadInterstitial()
	{
		if(AdsInterface.SharedInstance().CanShowAd(eAdsType.InMobi))
		{
			InMobiAndroid.loadInterstitial(m_inmobiAndroidappID);
		}
		
	}
	static public void ShowInterstitial()
	{
		
		if(AdsInterface.SharedInstance().CanShowAd(eAdsType.InMobi))
		{
			string status = InMobiAndroid.getInterstitialState();
			// Showing happens only when the SDK reports the interstitial as ready, compared
			// case-insensitively, so an earlier LoadInterstitial must have finished.
			if(status.Equals("ready", StringComparison.OrdinalIgnoreCase))
			{
				
				InMobiAndroid.showInterstitial();
			}
		}
		
	}
	void OnDestroy ()
	{

	}
	public void PresentInMobIIOS()
	{
		Debug.Log("***************************");
	}
}
