/*
 * Base page for the leaderboard screens. Start caches LeaderBoardInterface and the row views and
 * sets up 50 empty row slots. DisplayLeaderBoard reuses or clones a template row for each entry,
 * hides leftover rows, asks the UIGrid to reposition, and then shows the player's own score row
 * when data is present. Subclasses call it from their load callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIConstants{
    public class LeaderBoard : UIPageBase
    {
	    public GameObject m_gridGO;
	    public GameObject m_userRankViewGO;
	    public GameObject m_myScoreViewGO;
	
	    public List <GameObject> m_gridElementList;	
	
	    LeaderBoardUserRankView m_userRankView;
	    LeaderBoardUserRankView m_myScoreRankView;
	
	    protected LeaderBoardInterface m_leadeBoardInstance;
	
	    // Use this for initialization
	    public virtual void Start () 
	    {
		    m_leadeBoardInstance = LeaderBoardInterface.SharedInstance();
		
		    m_userRankView = m_userRankViewGO.GetComponent<LeaderBoardUserRankView>();
		    m_myScoreRankView = m_myScoreViewGO.GetComponent<LeaderBoardUserRankView>();
		
		    // Fifty null slots. An entry list longer than 50 indexes past the end and throws
		    // ArgumentOutOfRangeException.
		    m_gridElementList = new List<GameObject>(new GameObject[50]);
	    }
	
	    public void DisplayLeaderBoard(List<object> entryList)
	    {
		    if(entryList == null)
		    {
			    return;
		    }
		
		    for(int i = 0; i< entryList.Count; i++)
		    {
			    GameObject row = null;
			
			    if(m_gridElementList[i] == null)
			    {
				    // Clones the template row and parents it under the grid with a reset local
				    // position and scale, so UIGrid lays it out.
				    row = Instantiate(m_userRankViewGO,Vector3.zero,Quaternion.identity) as GameObject;
				    row.name = "m_userRankView" + i;
				    row.transform.parent = m_gridGO.transform;
				    row.transform.localPosition = Vector3.zero;
				    row.transform.localScale = Vector3.one;
				    m_gridElementList[i] = row;
			    }
			    else
			    {
				    row = m_gridElementList[i];
			    }
			
			    // Reassigned for each row, so afterwards m_userRankView points at the last row
			    // filled, not at the template.
			    m_userRankView = row.GetComponent<LeaderBoardUserRankView>();
                m_userRankView.userRankDataDict = entryList[i] as Dictionary<string,object>;
			    m_userRankView.DisplayThisUserRankData();
		    }
		
		    // Rows left from a longer earlier list are hidden.
		    for(int i = entryList.Count; i < m_gridElementList.Count; i++)
		    {
			    if(m_gridElementList[i] != null)
			    {
				    m_gridElementList[i].SetActive(false);
			    }
		    }
		
		    // The template is hidden after cloning so it doesn't show as an extra row. Clones made
		    // while it was still active copy that active state.
		    m_userRankViewGO.SetActive(false);
			
		    m_gridGO.GetComponent<UIGrid>().repositionNow = true;
		
		    if(m_leadeBoardInstance.m_myScoreData != null)
		    {
                Dictionary<string, object> data = m_leadeBoardInstance.m_myScoreData as Dictionary<string, object>;
			    // An empty dictionary leaves the own-score row as it was.
			    if(data.Count == 0)
			    {
			        return;
			    }

                m_myScoreRankView.userRankDataDict = data;
                
			    m_myScoreRankView.DisplayThisUserRankData();
		    }
	    }
    }
}
