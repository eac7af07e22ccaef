// Stands in for the Play Game Services plug-in (Prime31 PlayGameServices): sign-in succeeds; submitted scores are kept.
using System.Collections.Generic;

public static class PlayGameServices
{
	public static readonly Dictionary<string, long> SubmittedScores = new Dictionary<string, long>();
	static bool s_isSignedIn;

	public static bool isSignedIn() { return s_isSignedIn; }
	public static void authenticate() { s_isSignedIn = true; }
	public static void submitScore(string leaderboardId, long score) { SubmittedScores[leaderboardId] = score; }
}
