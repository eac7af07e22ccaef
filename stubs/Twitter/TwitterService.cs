// Stand-in for the Twitter service behind TwitterInterface: sign-in succeeds; it records the tweets.
using System.Collections.Generic;

namespace Twitter
{
	public static class TwitterService
	{
		public static bool IsLoggedIn;
		public static readonly List<string> Tweets = new List<string>();

		public static bool LogIn()
		{
			IsLoggedIn = true;
			return true;
		}

		public static bool Tweet(string message)
		{
			if (IsLoggedIn)
			{
				Tweets.Add(message);
			}
			return IsLoggedIn;
		}
	}
}
