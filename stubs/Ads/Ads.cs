// Stands in for the ad plug-ins behind AdsInterface (AdMob, Chartboost, InMobi): no ad is ever loaded or shown;
// the calls are kept, by name.
using System.Collections.Generic;

public static class AdMob
{
	public static readonly List<string> Calls = new List<string>();
	public static void requestInterstital(string androidUnitId, string iosUnitId, bool isTesting) { Calls.Add("requestInterstital"); }
	public static void displayInterstital() { Calls.Add("displayInterstital"); }
}

public static class InMobiAndroid
{
	public static readonly List<string> Calls = new List<string>();
	public static void initialize(string appId) { Calls.Add("initialize"); }
	public static void loadInterstitial(string appId) { Calls.Add("loadInterstitial"); }
	public static string getInterstitialState() { return "unknown"; }
	public static void showInterstitial() { Calls.Add("showInterstitial"); }
}

namespace Chartboost
{
	public static class CBBinding
	{
		public static readonly List<string> Calls = new List<string>();
		public static void init(string appId, string appSignature) { Calls.Add("init"); }
		public static bool hasCachedInterstitial(string location) { return false; }
		public static void cacheInterstitial(string location) { Calls.Add("cacheInterstitial"); }
		public static void showInterstitial(string location) { Calls.Add("showInterstitial"); }
	}
}
