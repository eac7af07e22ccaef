using UnityEngine;

/// <summary>
/// The AdMob interstitial, beside InMobManager and ChartBoostManager. isCheckingForAdMobShow is up while
/// AdMob decides whether a requested interstitial shows (the result screens show a loading indicator
/// meanwhile); the plug-in answers at once, so it stays down.
/// </summary>
public class AdMobiManager : MonoBehaviour
{
	const string m_admobAndroidInterstitalUnitId = "YOUR_ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";
	const string m_admobIOSInterstitalUnitId = "YOUR_ADMOB_IOS_INTERSTITIAL_UNIT_ID";

	public static bool isCheckingForAdMobShow;

	public static void LoadInterstitial()
	{
		AdMob.requestInterstital(m_admobAndroidInterstitalUnitId, m_admobIOSInterstitalUnitId, false);
	}

	public static void ShowInterstitial()
	{
		AdMob.displayInterstital();
	}
}
