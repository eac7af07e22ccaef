using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

/// <summary>
/// The game's Facebook layer: sign-in, the player's profile and score, the friends' scores, wall posts and invites.
/// Every callback takes one object; login and submitMyScore pass a boxed bool.
/// </summary>
public class FacebookInterface : MonoBehaviour
{
	private FacebookUser m_loggedInUser = null;
	public FacebookUser loggedInUser
	{
		get { return getCurrentUser(); }
	}

	#region SINGLETON
	public static FacebookInterface SharedInstance()
	{
		if (GlobalRef == null)
		{
			GameObject facebook = new GameObject("FacebookInterface");
			facebook.transform.parent = InterfaceUtility.GetInterfaceUtilityParent().transform;
			GlobalRef = facebook.AddComponent<FacebookInterface>();
		}
		return GlobalRef;
	}

	private static FacebookInterface GlobalRef = null;
	#endregion

	public bool isSessionValid()
	{
		return FacebookService.IsLoggedIn;
	}

	public void login(Action<object> callback)
	{
		bool isLoggedIn = FacebookService.LogIn();
		if (callback != null)
		{
			callback(isLoggedIn);
		}
	}

	public void getMyDetails(Action<object> callback)
	{
		if (isSessionValid())
		{
			m_loggedInUser = FacebookService.User;
		}
		if (callback != null)
		{
			callback(m_loggedInUser);
		}
	}

	/// <summary>
	/// The session is kept by the service, so the profile is read again when this object has none yet.
	/// </summary>
	public FacebookUser getCurrentUser()
	{
		if (m_loggedInUser == null && isSessionValid())
		{
			m_loggedInUser = FacebookService.User;
		}
		return m_loggedInUser;
	}

	public void submitMyScore(long score, Action<object> callback)
	{
		bool isPosted = FacebookService.PostScore(score);
		if (callback != null)
		{
			callback(isPosted);
		}
	}

	/// <summary>
	/// Calls back with { "allFriends": FacebookUser[] } (the player included), or null without a session.
	/// </summary>
	public void getFriendsScore(Action<object> callback)
	{
		Dictionary<string, object> packedData = null;
		if (isSessionValid())
		{
			packedData = new Dictionary<string, object>();
			packedData["allFriends"] = FacebookService.Scores();
		}
		if (callback != null)
		{
			callback(packedData);
		}
	}

	/// <summary>
	/// Calls back only when the message is posted.
	/// </summary>
	public void PostMessage(string message, Action<object> callback)
	{
		if (FacebookService.Post(message) && callback != null)
		{
			callback(true);
		}
	}

	public void InviteFriends(Action<object> callback)
	{
		if (FacebookService.Invite())
		{
			PlayerPrefs.SetInt("HasInvitedFreinds", 1);
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}
