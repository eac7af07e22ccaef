using UnityEngine;

/// <summary>
/// AdMob's part in the ad rotation, beside InMobManager and ChartBoostManager: loads an interstitial while the current
/// slot is AdMob's and shows it when asked. When asked before one has loaded, it requests one and shows it on arrival;
/// isCheckingForAdMobShow is true until AdMob answers (the result screens show a spinner meanwhile).
/// </summary>
public class AdMobiManager : MonoBehaviour
{
	private const string m_admobAndroidInterstitalUnitId 	= "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";
	private const string m_admobIOSInterstitalUnitId 	= "YOUR_ADMOB_IOS_INTERSTITIAL_UNIT_ID";

	public static bool isCheckingForAdMobShow;
	private static bool m_interstitialLoaded;

	void OnEnable()
	{
		AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
	}

	void OnDisable()
	{
		AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
	}

	public static void LoadInterstitial()
	{
		if (AdsInterface.SharedInstance().CanShowAd(eAdsType.AdMob) && !m_interstitialLoaded)
		{
			AdMob.requestInterstital(m_admobAndroidInterstitalUnitId, m_admobIOSInterstitalUnitId, false);
		}
	}

	public static void ShowInterstitial()
	{
		if (AdsInterface.SharedInstance().CanShowAd(eAdsType.AdMob))
		{
			if (m_interstitialLoaded)
			{
				m_interstitialLoaded = false;
				AdMob.displayInterstital();
			}
			else
			{
				isCheckingForAdMobShow = true;
				AdMob.requestInterstital(m_admobAndroidInterstitalUnitId, m_admobIOSInterstitalUnitId, false);
			}
		}
	}

	void interstitialReceivedAdEvent()
	{
		if (isCheckingForAdMobShow)
		{
			isCheckingForAdMobShow = false;
			AdMob.displayInterstital();
		}
		else
		{
			m_interstitialLoaded = true;
		}
	}

	void interstitialFailedToReceiveAdEvent(string error)
	{
		Debug.Log("AdMobiManager : interstitialFailedToReceiveAdEvent: " + error);
		isCheckingForAdMobShow = false;
	}
}
