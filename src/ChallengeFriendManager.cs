/*
 * Runs friend challenges backed by an App42 storage collection. A lazily created singleton logs
 * into Facebook if needed, posts the player's lifetime high score and fetches friends into
 * sendingDict, keyed by Facebook id. It then queries documents where the player is the opponent;
 * the response objects fill the lists, and this class turns their completion into static events.
 * After a challenge game, OnGameComplete writes the result back as a new or updated document. The
 * current mode, friend id and accept index are shared state that a grid cell sets before the game
 * and OnFBChallengeGameComplete reads afterwards.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;


/// <summary>
/// One side of a challenge document as seen by the local player. Being a struct, any copy taken
/// from a dictionary or list must be stored back for changes to stick.
/// </summary>
public struct ChallengeData
{
	public string  		playerName;
	public string 		playerFBID;
	public string  		documentID;
    public int          challengeScore;
    public int          gamesWon;
    public int          gamesLost;

    public bool         hasDatabaseEntry;
    public eChallengeGameState  gameState;
	public eChallengeMode challengeState;
    public eLastGameState       lastGameState;
    public int          lastGamePlyrScore;
    public int          lastGameOppScore;
    public string       lastUpdatedDate;

	/// <summary>
	/// Starts a friend with no database record: unknown states, zero scores and counts, and an
	/// empty document id and date.
	/// </summary>
	public ChallengeData(string inName, string inFBID)
	{
        playerName = inName;
        playerFBID = inFBID;
        gameState  = eChallengeGameState.eChallengeGameState_UnKnown;
        challengeState = eChallengeMode.eChallengeMode_UnKnown;
        challengeScore = 0;
		gamesWon=0;
		gamesLost=0;
        lastGameState = eLastGameState.eLastGameState_UnKnown;
        hasDatabaseEntry = false;
        documentID = string.Empty;
        lastUpdatedDate = string.Empty;
        lastGamePlyrScore = 0;
        lastGameOppScore = 0;

	}
}


public class ChallengeFriendManager : MonoBehaviour 
{
	/// <summary>
	/// Set by SharedInstance before Init runs, so it is non-null whenever the callbacks created in
	/// Init fire; the response classes read it directly.
	/// </summary>
	public static ChallengeFriendManager GlobalRef=null;
	public static event Action OnChallengeFriendDataFetchComplete;
	public static event Action OnReceiveAcceptRequestDataFetchComplete;
	public static event Action OnNotLoggedinToFacebook;

	private ServiceAPI m_serviceAPI;
	private StorageService storageService;

	private RequestSentDataResponse m_senderGetRequestCallBack;
	private RequestAcceptDataResponse m_receiverGetRequestCallBack;	
    private CheckAcceptDataResponse m_checkAcceptDataResponseCallBack;
    private RecordUpdateResponse m_recordUpdateCallBack;
    private RecordInsertResponse m_recordInsertCallBack;
	
	/// <summary>
	/// Friends keyed by Facebook id, each holding the state of the challenge the player sent them.
	/// </summary>
	private Dictionary <string,ChallengeData>	m_sendingDict;
	private List<ChallengeData>					m_acceptRequestList;
	/// <summary>
	/// Selection written by a grid cell before a challenge game and read when that game ends.
	/// </summary>
	private eChallengeMode						m_currentChallangeMode;
	private string								m_challangingFBID;
	private int									m_acceptingChallangeEntryIndex;
    public  int                                 m_myScore;
    private int                                 m_totalGamesWon;
    private int                                 m_totalGamesLost;
    /// <summary>
    /// Static count of open incoming challenges, lowered once per accepted challenge played here.
    /// </summary>
    public static int                           m_noAcceptableChallanges;
    private int                                 m_totalSentChallanges;

    private bool                                m_hasLoadedChallanges;
    public bool hasLoadedChallanges
    {
        set { m_hasLoadedChallanges = value; }
        get { return m_hasLoadedChallanges; }
    }

    private bool                                m_hasFetchedFriendsList;



    public Dictionary <string,ChallengeData>  sendingDict
    {
        get { return m_sendingDict;}
        set { m_sendingDict= value;}  
    }
    public List<ChallengeData> acceptRequestList
    {
        get { return m_acceptRequestList;}
        set { m_acceptRequestList= value;}  
    }
    public eChallengeMode currentChallangeMode
    {
        get { return m_currentChallangeMode;}
		set { m_currentChallangeMode = value;}
    }
    public string challangingFBID
    {
        get { return m_challangingFBID;}
		set { m_challangingFBID = value;}
    }
    public int acceptingChallangeEntryIndex
    {
        get { return m_acceptingChallangeEntryIndex;}
		set { m_acceptingChallangeEntryIndex = value;}
    }
    public int myScore
    {
        get { return m_myScore;}
		set { m_myScore = value;}
    }
    public int totalGamesWon
    {
        get { return m_totalGamesWon;}
		set { m_totalGamesWon = value;}
    }
    public int totalGamesLost
    {
        get { return m_totalGamesLost;}
		set { m_totalGamesLost = value;}
    }
    public int totalSentChallanges
    {
        get { return m_totalSentChallanges; }
        set { m_totalSentChallanges = value; }
    }

	public static ChallengeFriendManager SharedInstance()
	{
		// Created on first use: a new GameObject parented under the interface utility object gets
		// this component and is initialised once.
		if(GlobalRef == null)
		{
			
			GameObject handlerParent= InterfaceUtility.GetInterfaceUtilityParent();
			
			GameObject		singletonObject	= new GameObject( "FacebookInterface" ) 
				{ 
					transform = { parent = handlerParent.transform } 	// parent it for organization only.  Donâ€™t leave it in the root, it just gets messy
			};
			
			GlobalRef =	singletonObject.AddComponent<ChallengeFriendManager>();
			GlobalRef.Init();
		}		
		return GlobalRef;
		
	}

	private void Init()
	{
		m_senderGetRequestCallBack = new RequestSentDataResponse();
		m_receiverGetRequestCallBack = new RequestAcceptDataResponse();
        m_recordUpdateCallBack = new RecordUpdateResponse();
        m_recordInsertCallBack = new RecordInsertResponse();
        m_checkAcceptDataResponseCallBack = new CheckAcceptDataResponse();

		m_acceptRequestList=null;
		m_currentChallangeMode = eChallengeMode.eChallengeMode_UnKnown;
		m_challangingFBID = string.Empty;
		m_acceptingChallangeEntryIndex = 0;
		
		m_serviceAPI = new ServiceAPI ("YOUR_APP42_API_KEY", "YOUR_APP42_SECRET_KEY");
		storageService = m_serviceAPI.BuildStorageService();
		m_sendingDict = new Dictionary<string, ChallengeData>();
		
		// Subscribed once per instance, these forward the response classes' static completion
		// events as this class's own static events.
		RequestSentDataResponse.OnReceiveSentRequestComplete 	+= OnChallengeFriendDataFetch;
		RequestAcceptDataResponse.OnReceiveAcceptRequestComplete+= OnReceiveAcceptRequestDataFetch;
		
	}

    public void GetChallangeData(bool checkFbStatus = true)
    {
        StartCoroutine(GetFBChallanges(checkFbStatus));
    }

    /// <summary>
    /// Each branch ends by chaining getMyDetails, submitMyScore and GetFriendsDetails. The
    /// coroutine itself finishes as soon as the first request is issued, not when the chain
    /// completes.
    /// </summary>
    private IEnumerator GetFBChallanges(bool checkFbStatus = true)
    {
        yield return new WaitForSeconds(0.5f);

        ControlSystem csRef = ControlSystem.SharedInstance();
		long highScore = csRef.GetHighestScoreInLifetime();

        // With checkFbStatus false the session is assumed valid and login is skipped.
        if (checkFbStatus)
        {
            if (!FacebookInterface.SharedInstance().isSessionValid())
            {
                DebugUtility.Log("FACEBOOK: NOT LOGGED");

                FacebookInterface.SharedInstance().login(delegate(object responseData)
                {
                    if ((bool)responseData == true)
                    {
                        DebugUtility.Log("FACEBOOK: LOGGED1");
                        FacebookInterface.SharedInstance().getMyDetails(delegate(object response)
                        {
                            DebugUtility.Log("FACEBOOK: LOGGED1 getMyDetails " + responseData);
                            FacebookInterface.SharedInstance().submitMyScore(highScore, delegate(object isPosted)
                            {
                                GetFriendsDetails();

                            });
                        });
                    }
                    else
                    {
                        // A failed or declined login raises OnNotLoggedinToFacebook if anyone
                        // listens, and the fetch chain stops there.
                        if (OnNotLoggedinToFacebook != null)
                        {
                            OnNotLoggedinToFacebook();
                        }
                    }
                });

            }
            else
            {
                DebugUtility.Log("FACEBOOK: LOGGED2");
                FacebookInterface.SharedInstance().getMyDetails(delegate(object response)
                {
                    DebugUtility.Log("FACEBOOK: LOGGED2 getMyDetails " + response);
                    FacebookInterface.SharedInstance().submitMyScore(highScore, delegate(object isPosted)
                    {
                        GetFriendsDetails();

                    });
                });
            }
        }
        else
        {
            DebugUtility.Log("FACEBOOK: LOGGED3");
            FacebookInterface.SharedInstance().getMyDetails(delegate(object response)
            {
                DebugUtility.Log("FACEBOOK: LOGGED3 getMyDetails " + response);
                FacebookInterface.SharedInstance().submitMyScore(highScore, delegate(object isPosted)
                {
                    GetFriendsDetails();

                });
            });
        }
        yield return null;
    }

    void  GetFriendsDetails()
    {
        DebugUtility.Log("FACEBOOK: GetFriendsDetails");

        DebugUtility.Log("FACEBOOK: GETFRIENDS SCORE");
        FacebookInterface.SharedInstance().getFriendsScore(delegate(object packedData)
        {
            // A null response skips the rebuild entirely, so sendingDict keeps whatever it held
            // before.
            if (packedData != null)
            {
                DebugUtility.Log("FACEBOOK: GOT FRENDS LIST");
                Dictionary<string, object> dict;
                dict = packedData as Dictionary<string, object>;

                // The packed response must hold an allFriends entry that is a FacebookUser array.
                CreateChallengeFbUserList(dict["allFriends"] as FacebookUser[]);

            }
            DebugUtility.Log("LeaderBoardUIController: onEnter() got fb friends response");
        });
    }

	private void CreateChallengeFbUserList(FacebookUser[] list)
	{
        Debug.Log("FACEBOOK: GetFriendsDetails");
		// Both collections are reset so stale friends or accept entries do not survive; the accept
		// list is left null.
		m_sendingDict.Clear ();
		if(m_acceptRequestList != null)
		{
			m_acceptRequestList.Clear();	
			m_acceptRequestList = null;
		}
		
		FacebookUser myFBUser = FacebookInterface.SharedInstance().getCurrentUser();
		
		for(int i=0 ; i < list.Length ; i++)
		{
			FacebookUser fbUserEntry = list[i];
			// The logged-in user is excluded, and a friend id seen twice keeps only its last
			// entry.
			if(fbUserEntry.m_id != myFBUser.m_id)
			{
				ChallengeData cData = new ChallengeData(fbUserEntry.m_name,fbUserEntry.m_id );
				DebugUtility.Log("FACEBOOK: FD " + i+": "+ fbUserEntry.m_name + " " +fbUserEntry.m_id);			        
				m_sendingDict[fbUserEntry.m_id] = cData;
			}

		}

        // The counters are zeroed here because the sent-challenge response adds to them rather
        // than setting them.
        totalGamesWon = 0;
        totalGamesLost = 0;
        totalSentChallanges = 0;
        StartCoroutine(GetAllChallenges());

	}
    private IEnumerator GetAllChallenges()
    {
        yield return new WaitForSeconds(0.5f);
        FacebookUser myFBUser = FacebookInterface.SharedInstance().getCurrentUser();
        // Only incoming challenges, documents whose oFBID is the player, are fetched here; sent
        // ones come from GetSendChallanges.
        GetChallenges(eChallengeMode.eChallengeMode_Accept, myFBUser.m_id);
        yield return null;
    }

    public void GetSendChallanges()
    {
        StartCoroutine(GetSendChallangeCR());
    }

    IEnumerator GetSendChallangeCR()
    {
        yield return new WaitForSeconds(0.5f);
        FacebookUser myFBUser = FacebookInterface.SharedInstance().getCurrentUser();
        GetChallenges(eChallengeMode.eChallengeMode_Send,myFBUser.m_id);
        yield return null;
    }

	/// <summary>
	/// Send mode matches documents on pFBID and Accept mode on oFBID, so the same collection serves
	/// both directions; any other mode issues no query.
	/// </summary>
	public void GetChallenges(eChallengeMode inChallengeState, string inFBID)
	{
		if(inChallengeState == eChallengeMode.eChallengeMode_Send)
		{
			DebugUtility.Log ("GetChallenges eChallengeMode_Send");
			Query query = QueryBuilder.Build("pFBID",inFBID ,Operator.EQUALS);
			storageService.FindDocumentsByQuery("DHOOM3JETSPEEDDB", "challengeCollection", query,m_senderGetRequestCallBack);
			
		}
		else if(inChallengeState == eChallengeMode.eChallengeMode_Accept)
		{
			DebugUtility.Log ("GetChallenges eChallengeMode_Accept");
			Query query = QueryBuilder.Build("oFBID",inFBID ,Operator.EQUALS);
			storageService.FindDocumentsByQuery("DHOOM3JETSPEEDDB", "challengeCollection", query,m_receiverGetRequestCallBack);
		}
	}

    public void CheckForAcceptChallanges(bool checkWithAcessFlag = false)
    {
        DebugUtility.Log("AcceptChallengeIndicator CheckForAcceptChallanges");
        StartCoroutine (GetAcceptChallange (checkWithAcessFlag));
    }

    IEnumerator GetAcceptChallange(bool checkWithAcessFlag = false)
    {
		yield return new WaitForSeconds(0.5f);
        AcceptChallengeIndicator.m_canShowIndicator = false;
        if (FacebookInterface.SharedInstance().isSessionValid())
		{
			DebugUtility.Log ("AcceptChallengeIndicator isSessionValid");
			FacebookInterface.SharedInstance().getMyDetails(delegate(object response)
			                                                {
				FacebookUser myFBUser = FacebookInterface.SharedInstance().getCurrentUser();	
				DebugUtility.Log("AcceptChallengeIndicator : LOGGED2 getMyDetails " + myFBUser.m_id);
				Query query = QueryBuilder.Build("oFBID",myFBUser.m_id ,Operator.EQUALS);
				storageService.FindDocumentsByQuery("DHOOM3JETSPEEDDB", "challengeCollection", query,m_checkAcceptDataResponseCallBack);
                // The flag is written right after the query is started, inside the getMyDetails
                // callback, without waiting for the query's result.
                if (checkWithAcessFlag)
                {
                    PlayerPrefs.SetInt("HasFetchedChallengeData", 1);
                }
			});

		}
        yield return null;
    }




	/// <summary>
	/// Every value is stored as a string, enums by their integer value, which is why readers parse
	/// them back with int.Parse; a challengeScore of 1200 becomes "1200".
	/// </summary>
	private string BuildChallengeJson(string pName, string pFBID, string oName, string oFBID, ChallengeData inChallengeData)
	{
		Dictionary<string, object> doc = new Dictionary<string, object>();
		doc["pName"] = pName;
		doc["pFBID"] = pFBID;
		doc["oName"] = oName;
		doc["oFBID"] = oFBID;
		doc["cScore"] = inChallengeData.challengeScore.ToString();
		doc["gState"] = ((int)inChallengeData.gameState).ToString();
		doc["gLastGame"] = ((int)inChallengeData.lastGameState).ToString();
		doc["gLastGamePScore"] = inChallengeData.lastGamePlyrScore.ToString();
		doc["gLastGameOScore"] = inChallengeData.lastGameOppScore.ToString();
		doc["gWon"] = inChallengeData.gamesWon.ToString();
		doc["gLost"] = inChallengeData.gamesLost.ToString();
		return MiniJSON.Json.Serialize(doc);
	}

	public void CreateChallenge(ChallengeData inChallengeData)
	{
		// For a new challenge the logged-in user fills the p fields and the chosen friend the o
		// fields.
		string jsonDoc = BuildChallengeJson(FacebookInterface.SharedInstance().loggedInUser.m_name,
			FacebookInterface.SharedInstance().loggedInUser.m_id, inChallengeData.playerName,
			inChallengeData.playerFBID, inChallengeData);
        Debug.Log(jsonDoc);
		storageService.InsertJSONDocument("DHOOM3JETSPEEDDB", "challengeCollection", jsonDoc, m_recordInsertCallBack);
	}
	public void DeleteChallenge(string inDocumentID)
	{
		storageService.DeleteDocumentById("DHOOM3JETSPEEDDB", "challengeCollection", inDocumentID, m_receiverGetRequestCallBack);
	}
	public void UpdateChallenge(ChallengeData inChallengeData)
	{
		// The p and o sides swap by mode so the challenger always stays in the p fields: in Send
		// mode the local user is p, and in Accept mode the stored player is p. In any other mode
		// nothing is written.
		if(m_currentChallangeMode == eChallengeMode.eChallengeMode_Send)
		{
			string jsonDoc = BuildChallengeJson(FacebookInterface.SharedInstance().loggedInUser.m_name,
				FacebookInterface.SharedInstance().loggedInUser.m_id, inChallengeData.playerName,
				inChallengeData.playerFBID, inChallengeData);
            Debug.Log ("FBCHALLANGE UPDATE SEND " + inChallengeData.gameState);
			storageService.UpdateDocumentByDocId("DHOOM3JETSPEEDDB", "challengeCollection",inChallengeData.documentID, jsonDoc, m_recordUpdateCallBack);
		}
		else if(m_currentChallangeMode == eChallengeMode.eChallengeMode_Accept)
		{
			string jsonDoc = BuildChallengeJson(inChallengeData.playerName, inChallengeData.playerFBID,
				FacebookInterface.SharedInstance().loggedInUser.m_name,
				FacebookInterface.SharedInstance().loggedInUser.m_id, inChallengeData);
            Debug.Log ("FBCHALLANGE UPDATE ACCEPT " + inChallengeData.gameState);
			storageService.UpdateDocumentByDocId("DHOOM3JETSPEEDDB", "challengeCollection", inChallengeData.documentID,jsonDoc, m_recordUpdateCallBack);
		}
	}



	/// <summary>
	/// Relays the sent-challenge response's completion to listeners, guarding against none being
	/// attached.
	/// </summary>
	public void  OnChallengeFriendDataFetch()
	{
		if (OnChallengeFriendDataFetchComplete != null) 
		{
			OnChallengeFriendDataFetchComplete();	
		}	
	}

	public void  OnReceiveAcceptRequestDataFetch()
	{
		if (OnReceiveAcceptRequestDataFetchComplete != null) 
		{
			OnReceiveAcceptRequestDataFetchComplete();	
		}	
	}



    public void SyncWithGameStats()
    {
		// m_myScore must hold the finished session's score before OnGameComplete runs, since both
		// result branches compare or store it.
		m_myScore = (int)ControlSystem.SharedInstance().GetSessionScore();
    }

    public void OnGameComplete()
    {
        StartCoroutine(OnFBChallengeGameComplete());
    }

    public IEnumerator OnFBChallengeGameComplete()
    {
        yield return new WaitForSeconds(0.5f);

        if (m_currentChallangeMode == eChallengeMode.eChallengeMode_Send)
        {
            // The selected friend id must be a key of sendingDict or the indexer throws; the
            // struct copy is edited and stored back at the end.
            ChallengeData sData = m_sendingDict[m_challangingFBID];
			sData.challengeScore = m_myScore;
            sData.gameState = eChallengeGameState.eChallengeGameState_Pending;
            // No document id means no record exists yet, so a new document is inserted; otherwise
            // the existing one is updated.
            if (string.IsNullOrEmpty(sData.documentID))
            {
                CreateChallenge(sData);
            }
            else
            {
                UpdateChallenge(sData);
            }
            m_sendingDict[m_challangingFBID] = sData;
        }
        else if (m_currentChallangeMode == eChallengeMode.eChallengeMode_Accept)
        {
            ChallengeData aData = m_acceptRequestList[m_acceptingChallangeEntryIndex];
            // Results are recorded from the challenger's side. With a stored challengeScore of 500
            // and myScore 300, the record gains a win and the local totalGamesLost rises. With 300
            // against 500 the reverse happens, and equal scores only mark a draw.
            if (aData.challengeScore == myScore)
            {
                aData.lastGamePlyrScore = aData.challengeScore;
                aData.lastGameOppScore = myScore;
                aData.lastGameState = eLastGameState.eLastGameState_Draw;
            }
            else if (aData.challengeScore > myScore)
            {
                aData.lastGamePlyrScore = aData.challengeScore;
                aData.lastGameOppScore = myScore;

                aData.gamesWon = aData.gamesWon + 1; 
                aData.lastGameState = eLastGameState.eLastGameState_Won;
                ChallengeFriendManager.GlobalRef.totalGamesLost++;
            }
            else
            {
                aData.lastGamePlyrScore = aData.challengeScore;
                aData.lastGameOppScore = myScore;

                aData.gamesLost = aData.gamesLost + 1;
                aData.lastGameState = eLastGameState.eLastGameState_Lost;
                ChallengeFriendManager.GlobalRef.totalGamesWon++;
            }
            // Each accepted challenge played lowers the open count by one, draws included.
            ChallengeFriendManager.m_noAcceptableChallanges--;

            aData.gameState = eChallengeGameState.eChallengeGameState_Over;
            // The list entry is overwritten before RemoveAt, so the index must still point to the
            // chosen challenge; after removal, later entries shift down by one.
            m_acceptRequestList[m_acceptingChallangeEntryIndex] = aData;
            UpdateChallenge(aData);
            m_acceptRequestList.RemoveAt(m_acceptingChallangeEntryIndex);
        }
        yield return null;
    }
}
