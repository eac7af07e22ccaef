// Stand-in for the AdMob plug-in (AdMob, AdMobAndroidManager): no ad is ever available; each interstitial request is
// answered at once with the "failed to receive" event. The calls made are kept, by name.
using System;
using System.Collections.Generic;

public static class AdMob
{
	public static readonly List<string> Calls = new List<string>();

	public static void requestInterstital(string androidUnitId, string iosUnitId, bool isTesting)
	{
		Calls.Add("requestInterstital");
		AdMobAndroidManager.FailInterstitial("no fill");
	}

	public static void displayInterstital()
	{
		Calls.Add("displayInterstital");
	}
}

#pragma warning disable 0067 // the ad events never fire: no ad is shown
public static class AdMobAndroidManager
{
	public static event Action dismissingScreenEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action leavingApplicationEvent;
	public static event Action presentingScreenEvent;
	public static event Action receivedAdEvent;
	public static event Action interstitialDismissingScreenEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static event Action interstitialLeavingApplicationEvent;
	public static event Action interstitialPresentingScreenEvent;
	public static event Action interstitialReceivedAdEvent;

	internal static void FailInterstitial(string error)
	{
		if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent(error);
	}
}
