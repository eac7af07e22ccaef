using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

/// <summary>
/// Counts the challenges still waiting for the player (documents where the player is the opponent, pending) for the
/// main menu's badge.
/// </summary>
public class CheckAcceptDataResponse : App42CallBack
{
	public void OnSuccess(object obj)
	{
		if (obj is Storage)
		{
			int pending = 0;
			foreach (Storage.JSONDocument jsonDoc in ((Storage)obj).GetJsonDocList())
			{
				Dictionary<string, object> dict = MiniJSON.Json.Deserialize(jsonDoc.GetJsonDoc()) as Dictionary<string, object>;
				if (int.Parse(dict["gState"] as string) == (int)eChallengeGameState.eChallengeGameState_Pending)
				{
					pending++;
				}
			}
			DebugUtility.Log("CheckAcceptDataResponse : pending " + pending);
			ChallengeFriendManager.m_noAcceptableChallanges = pending;
			AcceptChallengeIndicator.m_canShowIndicator = pending > 0;
		}
	}

	public void OnException(Exception e)
	{
		DebugUtility.Log("CheckAcceptDataResponse Exception is : " + e);
		ChallengeFriendManager.m_noAcceptableChallanges = 0;
	}
}
