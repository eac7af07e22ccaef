using System;
using Twitter;

/// <summary>
/// The game's Twitter layer: sign-in and tweets. Every callback takes one object; login passes a boxed bool.
/// </summary>
public class TwitterInterface
{
	private static TwitterInterface m_instance = null;

	public static TwitterInterface SharedInstance()
	{
		if (m_instance == null)
		{
			m_instance = new TwitterInterface();
		}
		return m_instance;
	}

	public bool isSessionValid()
	{
		return TwitterService.IsLoggedIn;
	}

	public void login(Action<object> callback)
	{
		bool isLoggedIn = TwitterService.LogIn();
		if (callback != null)
		{
			callback(isLoggedIn);
		}
	}

	/// <summary>
	/// Calls back only when the tweet is sent.
	/// </summary>
	public void tweetMessage(string message, Action<object> callback)
	{
		if (TwitterService.Tweet(message) && callback != null)
		{
			callback(true);
		}
	}
}
