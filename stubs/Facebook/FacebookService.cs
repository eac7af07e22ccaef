// Stand-in for the Facebook service behind FacebookInterface (sign-in, profile, scores, wall posts, app requests): it holds
// a signed-in user and a friends list with scores, none until the host or a test sets them, and records the posts and invites.
using System.Collections.Generic;

namespace Facebook
{
	public static class FacebookService
	{
		public static FacebookUser User;
		public static List<FacebookUser> Friends = new List<FacebookUser>();
		public static bool IsLoggedIn;
		public static readonly List<string> Posts = new List<string>();
		public static int Invites;

		/// <summary>Sign-in succeeds.</summary>
		public static bool LogIn()
		{
			IsLoggedIn = true;
			return true;
		}

		/// <summary>The app's scores: the user's and the friends'.</summary>
		public static FacebookUser[] Scores()
		{
			List<FacebookUser> all = new List<FacebookUser>(Friends);
			all.Add(User);
			return all.ToArray();
		}

		public static bool PostScore(long score)
		{
			if (IsLoggedIn)
			{
				User.m_score = score;
			}
			return IsLoggedIn;
		}

		public static bool Post(string message)
		{
			if (IsLoggedIn)
			{
				Posts.Add(message);
			}
			return IsLoggedIn;
		}

		/// <summary>The app-request dialog: the player picks friends and sends.</summary>
		public static bool Invite()
		{
			Invites++;
			return true;
		}
	}
}
