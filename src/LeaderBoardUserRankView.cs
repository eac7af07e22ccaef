/*
 * Fills one leaderboard row's rank, name and score labels from the dictionary set through
 * userRankDataDict, then activates the row. The name is cut to 16 characters, decoded from base64
 * when m_nameIsEncoded is set, and replaced with "player" when ServerInterface reports unicode
 * characters in it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeaderBoardUserRankView : MonoBehaviour
{
    public UILabel m_rankLabel;
    public UILabel m_nameLabel;
    public UILabel m_scoreLabel;
	public bool m_nameIsEncoded;
    //not using property due to unity serialization/inspector issues
    Dictionary<string, object>  m_myScore;
    
    Dictionary<string, object> m_userRankData;
    public Dictionary<string, object> userRankDataDict
    {
        get
        {
            return m_userRankData;
        }
        set
        {
            m_userRankData = value;
        }
        
    }
    
    public void DisplayThisUserRankData()
    {
        // A missing "rank", "score" or "name" key throws. A name that is not a string becomes null
        // and fails at Length.
        int rank = Convert.ToInt32(userRankDataDict["rank"]);
        string scoreString = userRankDataDict["score"].ToString();
        string name = (userRankDataDict["name"] as string);
		
		
		// Truncation happens before decoding, so an encoded name is cut at 16 encoded characters.
		if(name.Length > 16)
		{
			name = name.Substring(0,16);
		}
		
		if(m_nameIsEncoded)
		{
			name = ServerInterface.ConvertFromBase64(name);
		}
		
		if(ServerInterface.ContainsUnicodeCharacter(name.ToCharArray()))
		{
			name = "player";
		}
		
		m_rankLabel.text = rank.ToString();
		m_nameLabel.text = name;
		m_scoreLabel.text = scoreString;
        gameObject.SetActive(true);
    }
}
