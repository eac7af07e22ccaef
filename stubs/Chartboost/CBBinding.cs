// Stand-in for the Chartboost plug-in (Chartboost.CBBinding): no interstitial is ever cached. The calls made are kept.
using System.Collections.Generic;

namespace Chartboost
{
	public static class CBBinding
	{
		public static readonly List<string> Calls = new List<string>();

		public static void init(string appId, string appSignature) { Calls.Add("init"); }
		public static bool hasCachedInterstitial(string location) { Calls.Add("hasCachedInterstitial " + location); return false; }
		public static void cacheInterstitial(string location) { Calls.Add("cacheInterstitial " + location); }
		public static void showInterstitial(string location) { Calls.Add("showInterstitial " + location); }
	}
}
