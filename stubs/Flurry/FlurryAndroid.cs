// Stands in for the Flurry analytics plug-in (FlurryAndroid): nothing is sent; the events logged are kept, by name,
// with a copy of their parameters (null for none).
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static readonly List<string> LoggedEvents = new List<string>();
	public static readonly List<Dictionary<string, string>> LoggedParameters = new List<Dictionary<string, string>>();

	public static void onStartSession(string apiKey, bool enableTestAds, bool enableCrashReporting) { }
	public static void logEvent(string eventName) { logEvent(eventName, null); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		LoggedEvents.Add(eventName);
		LoggedParameters.Add(parameters == null ? null : new Dictionary<string, string>(parameters));
	}
}
