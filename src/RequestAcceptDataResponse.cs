using UnityEngine;
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

/// <summary>
/// Rebuilds the received-challenge list from App42 query results (documents where the player is the opponent), in any
/// game state, and adds their tallies to the player's totals.
/// </summary>
public class RequestAcceptDataResponse : App42CallBack
{
	public static event Action OnReceiveAcceptRequestComplete;

	public void OnSuccess(object obj)
	{
		// A delete answers with a plain response, not a Storage: nothing to rebuild then.
		if (obj is Storage)
		{
			Storage self = (Storage)obj;
			DebugUtility.Log("RequestAcceptDataResponse : " + self);
			List<ChallengeData> acceptList = new List<ChallengeData>();
			foreach (Storage.JSONDocument jsonDoc in self.GetJsonDocList())
			{
				Dictionary<string, object> dict = MiniJSON.Json.Deserialize(jsonDoc.GetJsonDoc()) as Dictionary<string, object>;
				// In a received document the player fields name the friend who sent the challenge.
				ChallengeData cData = new ChallengeData(dict["pName"] as string, dict["pFBID"] as string);
				cData.documentID = jsonDoc.GetDocId();
				cData.challengeScore = int.Parse(dict["cScore"] as string);
				cData.gamesWon = int.Parse(dict["gWon"] as string);
				cData.gamesLost = int.Parse(dict["gLost"] as string);
				cData.gameState = (eChallengeGameState)int.Parse(dict["gState"] as string);
				cData.challengeState = eChallengeMode.eChallengeMode_Accept;
				cData.lastGameState = (eLastGameState)int.Parse(dict["gLastGame"] as string);
				cData.lastGamePlyrScore = int.Parse(dict["gLastGamePScore"] as string);
				cData.lastGameOppScore = int.Parse(dict["gLastGameOScore"] as string);
				cData.hasDatabaseEntry = true;
				cData.lastUpdatedDate = jsonDoc.GetUpdatedAt();
				acceptList.Add(cData);

				// The tallies are the challenger's, so its losses are the player's wins.
				ChallengeFriendManager.GlobalRef.totalGamesWon += cData.gamesLost;
				ChallengeFriendManager.GlobalRef.totalGamesLost += cData.gamesWon;
			}
			ChallengeFriendManager.GlobalRef.acceptRequestList = acceptList;
			RaiseComplete();
		}
	}

	public void OnException(Exception e)
	{
		DebugUtility.Log("RequestAcceptDataResponse Exception is : " + e);
		// The sent list is fetched only after this event, so it is raised on failure too.
		ChallengeFriendManager.GlobalRef.acceptRequestList = new List<ChallengeData>();
		RaiseComplete();
	}

	private void RaiseComplete()
	{
		if (OnReceiveAcceptRequestComplete != null)
		{
			OnReceiveAcceptRequestComplete();
		}
	}
}
