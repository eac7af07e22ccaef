using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Client of the game's own server: network check, sponsor configuration, leaderboards and challenge records, plus the
/// name helpers the leaderboard rows use. Every answer comes back on the main thread a frame later, as a ServerResponse:
/// FailedToConnect when the network is down, Failure when the server has nothing to answer.
/// </summary>
public class ServerInterface : MonoBehaviour
{
	public bool m_IsNetworkAvailable;

	#region SINGLETON
	public static ServerInterface SharedInstance()
	{
		if (GlobalRef == null)
		{
			GameObject server = new GameObject("ServerInterface");
			server.transform.parent = InterfaceUtility.GetInterfaceUtilityParent().transform;
			GlobalRef = server.AddComponent<ServerInterface>();
		}
		return GlobalRef;
	}

	private static ServerInterface GlobalRef = null;
	#endregion

	public IEnumerator checkIfNetworkIsAvailable()
	{
		m_IsNetworkAvailable = Application.internetReachability != NetworkReachability.NotReachable;
		yield return null;
	}

	public void getSponsorConfiguration(Action<ServerResponse> callback)
	{
		Send(() => GameServer.SponsorConfiguration, callback);
	}

	/// <summary>
	/// Sends the player's best score and gets back the daily (GetDailyLeaderBoard) or all-time (GetLeaderboard) list:
	/// m_data is a dictionary with "leaderboard" (rows of rank, score, name) and "me" (the player's row).
	/// </summary>
	public void getLeaderBoard(eRequestMessageType type, string playerID, string encodedName, long score, Action<ServerResponse> callback)
	{
		Send(() => GameServer.Leaderboard(type == eRequestMessageType.GetDailyLeaderBoard, playerID, encodedName, score), callback);
	}

	public void FCCreateRecord(Dictionary<string, object> record, Action<ServerResponse> callback)
	{
		Send(() => GameServer.CreateRecord(record), callback);
	}

	public void FCQueryRecord(string value, string fieldName, Action<ServerResponse> callback)
	{
		Send(() => GameServer.QueryRecords(fieldName, value), callback);
	}

	private void Send(Func<object> request, Action<ServerResponse> callback)
	{
		ServerResponse response = new ServerResponse();
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			response.m_status = eResponseStatus.FailedToConnect;
		}
		else
		{
			response.m_data = request();
			response.m_status = response.m_data != null ? eResponseStatus.Success : eResponseStatus.Failure;
		}
		StartCoroutine(Answer(response, callback));
	}

	private IEnumerator Answer(ServerResponse response, Action<ServerResponse> callback)
	{
		yield return null;
		callback(response);
	}

	/// <summary>
	/// The UTF-8 text the Base64 carries; text that is not Base64 (e.g. cut short) comes back as it is.
	/// </summary>
	public static string ConvertFromBase64(string encoded)
	{
		try
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
		}
		catch (FormatException)
		{
			return encoded;
		}
	}

	/// <summary>
	/// True when a character is outside ASCII (the menu font has none of those).
	/// </summary>
	public static bool ContainsUnicodeCharacter(char[] chars)
	{
		foreach (char c in chars)
		{
			if (c > 127)
			{
				return true;
			}
		}
		return false;
	}
}
