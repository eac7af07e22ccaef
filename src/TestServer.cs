/*
 * Builds a test record for two players and their game scores and sends it to ServerInterface,
 * logging whether creation succeeded. Query asks the server about the value that Create stores
 * under pFBID.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestServer : MonoBehaviour 
{	
	// Use this for initialization
	void Start () 
	{
	
	}	
	
	private static System.Action<ServerResponse> s_createResponseHandler;
	private static System.Action<ServerResponse> s_queryResponseHandler;
	
	void Create()
	{
		Dictionary<string, object>l_queryData = new Dictionary<string, object>();
		
		l_queryData.Add("pName", "Briberex");
		l_queryData.Add("pFBID", "TestRR123");

		l_queryData.Add("oName", "ZaldaLia");
		l_queryData.Add("oFBID", "TestNN123");
		
		l_queryData.Add("cScore", 1234);
		l_queryData.Add("gState", 1);
		l_queryData.Add("gLastGame", 1);
		l_queryData.Add("gLastGamePScore", 1);
		l_queryData.Add("gLastGameOScore", 321);
		
		l_queryData.Add("gWon", 1);
		l_queryData.Add("gLost", 1);
		
		// The delegate runs when the server answers. With the as casts, a non-string m_data gives
		// null, and the log then prints only the label.
		ServerInterface.SharedInstance().FCCreateRecord(l_queryData, delegate(ServerResponse response)
		{
			if (response.m_status == eResponseStatus.Success)
			{
			    Debug.Log ("ChallengeFriendManager : Created record succesfully");
				
				string l_Response = response.m_data as string;
				Debug.Log("RData : " + l_Response);
				
				Dictionary<string, object> responseMessages = response.m_data as Dictionary<string, object>;
			}
			else
			{
				Debug.Log ("ChallengeFriendManager : Create record Failed ***************** Error!!!");
			}
		});
	}
	
	void Query()
	{
		// Passes the value and the key name from Create's record; the answer is not used.
		ServerInterface.SharedInstance().FCQueryRecord("TestRR123", "pFBID", delegate(ServerResponse response)
		{
		
		});
	}
	
	void UpdateRecord()
	{
	}
}
