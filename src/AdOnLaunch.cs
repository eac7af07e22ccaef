/*
 * Requests one interstitial ad when the component starts, passing both an Android and an iOS unit
 * id, and displays it once AdMobAndroidManager reports that the interstitial has arrived. OnEnable
 * subscribes a handler to each banner and interstitial event of that manager, and OnDisable
 * removes the same set, so the handlers run only while the component is enabled. Most handlers
 * only log the event, plus the error text for failures. Only interstitialReceivedAdEvent acts, by
 * showing the ad.
 */
using UnityEngine;

public class AdOnLaunch : MonoBehaviour 
{
	private const string m_admobAndroidInterstitalUnitId 	= "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";
	private const string m_admobIOSInterstitalUnitId 	= "YOUR_ADMOB_IOS_INTERSTITIAL_UNIT_ID";
	// Use this for initialization
	void Start () 
	{
		// Unity calls OnEnable before Start, so the received-ad handler is already subscribed when
		// this request goes out and cannot miss a quick reply.
		AdMob.requestInterstital(m_admobAndroidInterstitalUnitId, m_admobIOSInterstitalUnitId, false);
		Debug.Log("AdOnLaunch : Requested AdMob");
	}
	
    void OnEnable()
	{
		// Listen to all events for illustration purposes
		AdMobAndroidManager.dismissingScreenEvent += dismissingScreenEvent;
		AdMobAndroidManager.failedToReceiveAdEvent += failedToReceiveAdEvent;
		AdMobAndroidManager.leavingApplicationEvent += leavingApplicationEvent;
		AdMobAndroidManager.presentingScreenEvent += presentingScreenEvent;
		AdMobAndroidManager.receivedAdEvent += receivedAdEvent;
		
		AdMobAndroidManager.interstitialDismissingScreenEvent += interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent += interstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent += interstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
	}

	/// <summary>
	/// Each removal must name the same method that OnEnable added. Otherwise the static events keep
	/// a reference to this component and keep calling it after it is disabled or destroyed.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		AdMobAndroidManager.dismissingScreenEvent -= dismissingScreenEvent;
		AdMobAndroidManager.failedToReceiveAdEvent -= failedToReceiveAdEvent;
		AdMobAndroidManager.leavingApplicationEvent -= leavingApplicationEvent;
		AdMobAndroidManager.presentingScreenEvent -= presentingScreenEvent;
		AdMobAndroidManager.receivedAdEvent -= receivedAdEvent;
		
		AdMobAndroidManager.interstitialDismissingScreenEvent -= interstitialDismissingScreenEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
		AdMobAndroidManager.interstitialLeavingApplicationEvent -= interstitialLeavingApplicationEvent;
		AdMobAndroidManager.interstitialPresentingScreenEvent -= interstitialPresentingScreenEvent;
		AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
	}
	
	
	// Listener methods
	void dismissingScreenEvent() 
	{
		Debug.Log("AdOnLaunch : dismissingScreenEvent");
	}
	
	void failedToReceiveAdEvent( string error ) 
	{
		Debug.Log("AdOnLaunch : failedToReceiveAdEvent: " + error);
	}
	
	void leavingApplicationEvent() 
	{
		Debug.Log("AdOnLaunch : leavingApplicationEvent");
	}
	
	void presentingScreenEvent() 
	{
		Debug.Log("AdOnLaunch : presentingScreenEvent");
	}
	
	void receivedAdEvent() 
	{
		Debug.Log("AdOnLaunch : receivedAdEvent");
	}
	void interstitialDismissingScreenEvent() 
	{
		Debug.Log("AdOnLaunch : interstitialDismissingScreenEvent");
	}
	
	void interstitialFailedToReceiveAdEvent( string error ) 
	{
		Debug.Log("AdOnLaunch : interstitialFailedToReceiveAdEvent: " + error);
	}
	
	void interstitialLeavingApplicationEvent() 
	{
		Debug.Log("AdOnLaunch : interstitialLeavingApplicationEvent");
	}
	
	void interstitialPresentingScreenEvent() 
	{
		Debug.Log("AdOnLaunch : interstitialPresentingScreenEvent");
	}
	
	void interstitialReceivedAdEvent() 
	{
		Debug.Log("AdOnLaunch : interstitialReceivedAdEvent");
		// Showing the ad here, not straight after the request in Start, waits until the
		// interstitial has loaded. If loading fails, the failure is only logged and no ad is
		// shown.
		AdMob.displayInterstital();
	}
	
	
}
