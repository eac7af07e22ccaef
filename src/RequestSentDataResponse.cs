/*
 * Handles the App42 reply to the query for challenges the player sent. Each returned document is
 * parsed from JSON and matched by its oFBID against the friends in
 * ChallengeFriendManager.GlobalRef.sendingDict. Its fields are copied into that friend's entry
 * while the manager's won, lost and sent totals grow. Both success with a Storage reply and an
 * exception then raise OnReceiveSentRequestComplete.
 */
using UnityEngine;
using System.Collections;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using System.Collections.Generic;
using System;
using com.shephertz.app42.paas.sdk.csharp.social;

//-----------------------------------------------------------------------
//-----------------------------------------------------------------------
public class RequestSentDataResponse :  App42CallBack
{
	/// <summary>
	/// ChallengeFriendManager.Init subscribes to this. It is raised without a null check, so a
	/// listener must be attached before any response arrives.
	/// </summary>
	public static event Action OnReceiveSentRequestComplete;
	
	string result;
	
	public void OnSuccess(object obj)
	{
		// The raw reply text is kept for getResult even when it is not a Storage object; in that
		// case nothing else happens and no event is raised.
		result = obj.ToString();
		if(obj is Storage)
		{
			Storage storage = (Storage)obj;
			
			DebugUtility.Log ("RequestSentDataResponse : "+storage);
			IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList(); 
            Dictionary<string, ChallengeData> sendingDict = ChallengeFriendManager.GlobalRef.sendingDict;
			for (int i = 0; i < storage.GetJsonDocList().Count; i++)
			{
				Debug.Log("RequestSentDataResponse - ObjectId is : "+jsonDocList[i].GetDocId());	
                // Each key read below must be present and hold an integer string, or the
                // dictionary lookup or int.Parse throws and processing stops.
                Dictionary<string, object> dict = MiniJSON.Json.Deserialize(jsonDocList[i].GetJsonDoc()) as Dictionary<string, object>;
                Debug.Log("RequestSentDataResponse - jsonDoc is : " + jsonDocList[i].GetJsonDoc());
                Debug.Log("RequestSentDataResponse - date is : " + jsonDocList[i].GetUpdatedAt());

                string lastUpdateDate = jsonDocList[i].GetUpdatedAt();

                string playerName = dict["oName"] as string;
                // The o fields name the friend, since in sent challenges the local player is the p
                // side.
                string playerFBID = dict["oFBID"] as string;
				
				int  challengeScore = int.Parse (dict["cScore"] as string);

                int gamesWon = int.Parse(dict["gWon"] as string);
                int gamesLost = int.Parse(dict["gLost"] as string);


                int gameState = int.Parse(dict["gState"] as string);
                int lastGameState = int.Parse(dict["gLastGame"] as string);
                int lastGamePlyrScore = int.Parse(dict["gLastGamePScore"] as string);
                int lastGameOppScore = int.Parse(dict["gLastGameOScore"] as string);

				string docId = jsonDocList[i].GetDocId();
				
				ChallengeData cData;
                // Documents for players missing from the friend list are only logged and skipped,
                // adding nothing to the totals.
                if (sendingDict.ContainsKey(playerFBID))
                {
                    cData = sendingDict[playerFBID];
                    cData.playerName = playerName;
                    cData.playerFBID = playerFBID;
                    cData.documentID = docId;
                    cData.challengeScore = challengeScore;
                    cData.gamesWon = gamesWon;
                    cData.gamesLost = gamesLost;


                    cData.gameState = (eChallengeGameState)gameState;
                    cData.challengeState = eChallengeMode.eChallengeMode_Send;
                    cData.lastGameState = (eLastGameState)lastGameState;
                    cData.lastGamePlyrScore = lastGamePlyrScore;
                    cData.lastGameOppScore = lastGameOppScore;
                    cData.hasDatabaseEntry = true;
                    cData.lastUpdatedDate = lastUpdateDate;

                    // The edited struct copy is written back, since changing cData alone would
                    // leave the dictionary unchanged.
                    sendingDict[playerFBID] = cData;

                    if (cData.gameState == eChallengeGameState.eChallengeGameState_Pending)
                    {
                        ChallengeFriendManager.GlobalRef.totalSentChallanges++;
                    }
                    ChallengeFriendManager.GlobalRef.totalGamesWon += gamesWon;
                    ChallengeFriendManager.GlobalRef.totalGamesLost += gamesLost;
                    // Each played game also counts as a sent challenge: a pending record with 2
                    // wins and 1 loss adds 1 plus 3, raising totalSentChallanges by 4.
                    ChallengeFriendManager.GlobalRef.totalSentChallanges += gamesWon + gamesLost;


                }
                else
                {
                    Debug.Log("playerFBID " + playerFBID);
                    foreach (string key in sendingDict.Keys)
                    {
                        Debug.Log("fList " + key);

                    }


                }
			}
            // Set only after all documents are merged, just before listeners are told.
            ChallengeFriendManager.GlobalRef.hasLoadedChallanges = true;
			OnReceiveSentRequestComplete();
		}
		
	}
	
	public void OnException (Exception e)
	{
		result = e.ToString();
		DebugUtility.Log ("RequestSentDataResponse Exception is : "+e);
		OnReceiveSentRequestComplete();
	}
	
	public string getResult()
	{
				return result;
	}
}
