// Stands in for the Flurry analytics plug-in (FlurryAndroid): nothing is sent; the events logged are kept, by name.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static readonly List<string> LoggedEvents = new List<string>();

	public static void onStartSession(string apiKey, bool enableTestAds, bool enableCrashReporting) { }
	public static void logEvent(string eventName) { LoggedEvents.Add(eventName); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters) { LoggedEvents.Add(eventName); }
}
