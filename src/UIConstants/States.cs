/*
 * Stats page. Each time it is entered, it fills its labels with lifetime values read from
 * ControlSystem and lights a row of star objects, and its back button returns to the profile page.
 * The total coin count is written twice: as a labelled line and, as a bare number, to the
 * top-right label.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIConstants
{
public class States : UIPageBase {

	public UILabel	m_highScoreLabel;
	public UILabel	m_longestRunLabel;
	public UILabel	m_mostCoinsLabel;
	public UILabel	m_totalGamesLabel;
	public UILabel	m_totalCoinsLabel;
	public UILabel	m_totalDistanceLabel;
	public UILabel	m_levelLabel;
	public UILabel	m_totalCoinsTopRightLabel;

	public List<GameObject>	m_stars;	
	
	#region Overriden UI Functions
	public override void Start () {
		Init(eMenuStates.MS_STATES_PAGE, "States");
	}
	#endregion
	
	#region Button Call backs
	protected override void OnBackButtonClick(GameObject go) 
	{
		MenuHandler.GetInstance().RequestState(eMenuStates.MS_PROFILE_PAGE);
   	}
	#endregion
	

	public override void OnEnter ()
	{
		base.OnEnter ();
		
		ControlSystem controlSys = ControlSystem.SharedInstance();
		
		string strHighestScore = string.Format("High score:  {0}",controlSys.GetHighestScoreInLifetime().ToString());
		m_highScoreLabel.text = strHighestScore;
		
		string strLongestRun = string.Format("longest run:  {0}",controlSys.GetLongestRunInLifetime().ToString());
		m_longestRunLabel.text = strLongestRun;
		
		string strHighestCoinsCollectedInSingleRun =  string.Format("Most coins:     {0}",controlSys.GetHighestCoinsCollectedInSingleRun().ToString());
		m_mostCoinsLabel.text = strHighestCoinsCollectedInSingleRun;

		string strTotalGamesPlayed = string.Format("Total games: {0}",controlSys.GetTotalGamesPlayed().ToString());
		m_totalGamesLabel.text = strTotalGamesPlayed;
		
		string strTotalCoins = controlSys.GetTotalCoinsInLifetime().ToString();
		string strTotalCoinsInLifetime = string.Format("Total coins:     {0}",strTotalCoins);
		m_totalCoinsLabel.text = strTotalCoinsInLifetime;
		m_totalCoinsTopRightLabel.text = strTotalCoins;
		
		string strTotalDistanceCoveredInLifetime = string.Format("total distance:  {0}",controlSys.GetTotalDistanceCoveredInLifetime().ToString());
		m_totalDistanceLabel.text = strTotalDistanceCoveredInLifetime;
		
		string strLevel = string.Format("Level {0}",controlSys.GetCurrentLevel().ToString());
		m_levelLabel.text = strLevel;
		
		// Only the remainder after groups of five is shown, so 12 stars lights 2 and any multiple
		// of 5 lights none.
		int starsInGroup = controlSys.GetTotalStars() % 5;
		SetStars(starsInGroup);
	}

	private void SetStars(int starCount)
	{
		// Needs starCount no larger than m_stars.Count. The first starCount entries are turned on
		// and the rest off, so with five entries and a count of 2, entries 0 and 1 show and
		// entries 2 to 4 are hidden.
		for (int i = 0; i < starCount; i++) 
			m_stars[i].SetActive(true);
		for (int i = starCount; i < m_stars.Count; i++) 
			m_stars[i].SetActive(false);
	}
}
}
