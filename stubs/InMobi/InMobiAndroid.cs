// Stand-in for the InMobi plug-in (InMobiAndroid): no interstitial ever loads, so its state never becomes "ready". The
// calls made are kept.
using System.Collections.Generic;

public static class InMobiAndroid
{
	public static readonly List<string> Calls = new List<string>();

	public static void initialize(string appId) { Calls.Add("initialize"); }
	public static void loadInterstitial(string appId) { Calls.Add("loadInterstitial"); }
	public static string getInterstitialState() { Calls.Add("getInterstitialState"); return "unknown"; }
	public static void showInterstitial() { Calls.Add("showInterstitial"); }
}
