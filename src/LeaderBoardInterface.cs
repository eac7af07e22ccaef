using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Loads the three leaderboards: friends (from the Facebook scores) and daily and global (from the game server), each
/// after sending the player's best score there. Rows are { "rank", "score", "name" }; the server's names are Base64.
/// OnLoaded is raised for each list as it arrives.
/// </summary>
public class LeaderBoardInterface : MonoBehaviour
{
	public enum LeaderBoardRequestType
	{
		Global,
		Friends,
		Daily
	}

	public event Action<LeaderBoardRequestType> OnLoaded;
	/// <summary>
	/// The player's own row in the global list, or null.
	/// </summary>
	public object m_myScoreData;

	private List<object> m_friendsLeaderBoardList;
	private List<object> m_dailyLeaderBoardList;
	private List<object> m_globalLeaderBoardList;

	#region SINGLETON
	public static LeaderBoardInterface SharedInstance()
	{
		if (GlobalRef == null)
		{
			GameObject leaderBoard = new GameObject("LeaderBoardInterface");
			leaderBoard.transform.parent = InterfaceUtility.GetInterfaceUtilityParent().transform;
			GlobalRef = leaderBoard.AddComponent<LeaderBoardInterface>();
		}
		return GlobalRef;
	}

	private static LeaderBoardInterface GlobalRef = null;
	#endregion

	public List<object> GetFrendsLeaderBoardList()
	{
		return m_friendsLeaderBoardList;
	}

	public List<object> GetDailyLeaderBoardList()
	{
		return m_dailyLeaderBoardList;
	}

	public List<object> GetGlobalLeaderBoardList()
	{
		return m_globalLeaderBoardList;
	}

	/// <summary>
	/// Loads all three lists: the daily and global pages never ask themselves. The status is the daily list's answer.
	/// </summary>
	public void GetLeaderBoard(Action<eResponseStatus> onStatus)
	{
		FacebookInterface facebook = FacebookInterface.SharedInstance();
		FacebookUser me = facebook.isSessionValid() ? facebook.getCurrentUser() : null;
		long highScore = ControlSystem.SharedInstance().GetHighestScoreInLifetime();
		if (me != null)
		{
			facebook.submitMyScore(highScore, null);
		}
		facebook.getFriendsScore(delegate(object packedData)
		{
			Dictionary<string, object> dict = packedData as Dictionary<string, object>;
			if (dict != null)
			{
				List<FacebookUser> friends = new List<FacebookUser>(dict["allFriends"] as FacebookUser[]);
				friends.Sort((a, b) => b.m_score.CompareTo(a.m_score));
				m_friendsLeaderBoardList = new List<object>();
				for (int i = 0; i < friends.Count && i < 50; i++)
				{
					m_friendsLeaderBoardList.Add(new Dictionary<string, object> { { "rank", i + 1 }, { "score", friends[i].m_score }, { "name", friends[i].m_name ?? string.Empty } });
				}
				RaiseLoaded(LeaderBoardRequestType.Friends);
			}
		});

		string playerID = me != null ? me.m_id : SystemInfo.deviceUniqueIdentifier;
		string encodedName = Convert.ToBase64String(Encoding.UTF8.GetBytes(me != null ? me.m_name : "player"));
		ServerInterface server = ServerInterface.SharedInstance();
		server.getLeaderBoard(eRequestMessageType.GetLeaderboard, playerID, encodedName, highScore, delegate(ServerResponse response)
		{
			if (response.m_status == eResponseStatus.Success)
			{
				Dictionary<string, object> data = response.m_data as Dictionary<string, object>;
				m_globalLeaderBoardList = data["leaderboard"] as List<object>;
				m_myScoreData = data["me"];
				RaiseLoaded(LeaderBoardRequestType.Global);
			}
		});
		server.getLeaderBoard(eRequestMessageType.GetDailyLeaderBoard, playerID, encodedName, highScore, delegate(ServerResponse response)
		{
			if (response.m_status == eResponseStatus.Success)
			{
				m_dailyLeaderBoardList = (response.m_data as Dictionary<string, object>)["leaderboard"] as List<object>;
				RaiseLoaded(LeaderBoardRequestType.Daily);
			}
			if (onStatus != null)
			{
				onStatus(response.m_status);
			}
		});
	}

	private void RaiseLoaded(LeaderBoardRequestType type)
	{
		if (OnLoaded != null)
		{
			OnLoaded(type);
		}
	}
}
