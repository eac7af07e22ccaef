using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Scoring system, holds information about the scores. Dependencies are the following components of the framework: 
/// - level scores will depend on the level system
/// </summary>
public class CS_ScoreHandler : CS_ComponentBaseClass
{
	#region private members

	SessionScore m_currentSessionScore;
	CumulativeScore m_cumulativeScore;

	int m_currentLevelNumber;
	int m_totalStars;
	int m_coinMultiplier = 1;
	int m_gemsMultiplier = 1;
	int m_currentSessionLastRecodedCoinsValue = 0;
	int m_currentSessionLastRecodedBonusValue = 0;
	float m_currentSessionLastRecodedDistanceValue = 0;
	float m_currentSessionLastRecodedScoreValue = 0;

	bool m_isHighScoreNotifiedInThisSession = false;

	Dictionary<string, object> m_scoreHistory;

	#endregion

	#region public delegates & properties
	/// <summary>
	/// Notification system for score system.
	/// </summary>
	public delegate void ScoreSystemNotification(ScoreUpdateType type, Dictionary<string , object> userInfo);
	public static event ScoreSystemNotification OnScoreSystemUpdate;

	/// <summary>
	/// Gets or sets the current session score, whose data will be used to update the overall score at the end of the session
	/// </summary>
	/// <value>The current session score.</value>
	public SessionScore CurrentSessionScore{get{return m_currentSessionScore;} set{m_currentSessionScore = value;}}
	/// <summary>
	/// Gets or sets the cumulative score, whose data is persisted across sessions.
	/// </summary>
	/// <value>The cumulative score.</value>
	public CumulativeScore CumulativeScore{get{return m_cumulativeScore;} set{m_cumulativeScore = value;}}
	/// <summary>
	/// Gets or sets the current level number.
	/// </summary>
	/// <value>The current level number.</value>
	public int CurrentLevelNumber {get{return m_currentLevelNumber;} set{m_currentLevelNumber = value;}}
	/// <summary>
	/// Gets or sets the total stars that the player has
	/// </summary>
	/// <value>The total stars.</value>
	public int TotalStars  { get {return m_totalStars;} set {m_totalStars = value;}}
	#endregion

	#region methods

	/// <summary>
	/// Init with specified complete path.
	/// </summary>
	/// <param name="path">Complete path.</param>
	public void Init(string path)
	{
		Dictionary<string,object> scoreScheme = null;

		FilePath = path + "ScoreHistory.txt";
		Load (FilePath, ref scoreScheme, false);

		m_scoreHistory = scoreScheme;

		m_currentLevelNumber = GetScoreSystemParameterValueAsInt ("CurrentLevel");
		m_totalStars = GetScoreSystemParameterValueAsInt ("TotalStars");

		this.CumulativeScore = new CumulativeScore (
			GetScoreSystemParameterValueAsFloat ("TotalDistance"),
			GetScoreSystemParameterValueAsInt ("TotalCoins"),
			GetScoreSystemParameterValueAsInt ("TotalGems"),
			GetScoreSystemParameterValueAsInt ("SessionCount"),
			GetScoreSystemParameterValueAsFloat ("MaxDistanceInSingleRun"),
			GetScoreSystemParameterValueAsInt ("MaxCoinsInSingleRun"),
			GetScoreSystemParameterValueAsInt ("MaxGemsInSingleRun"),
			GetScoreSystemParameterValueAsFloat ("MaxScoreInSingleRun"));

		CurrentSessionScore = new SessionScore ();

		m_currentSessionLastRecodedCoinsValue = 0;
		m_currentSessionLastRecodedBonusValue = 0;
		
		m_currentSessionLastRecodedDistanceValue = 0;
		m_currentSessionLastRecodedScoreValue = 0;
	
		m_isHighScoreNotifiedInThisSession = false;


	}
	/// <summary>
	/// Serializes the data held by the score system, called at the end of lifecycle of the framework (user quit game etc )
	/// </summary>
	public override void Serialize()
	{
		// Each value is stored with the type it is read back as.
		m_scoreHistory ["TotalDistance"] = this.CumulativeScore.TotalDistanceCovered;
		m_scoreHistory ["TotalCoins"] = this.CumulativeScore.TotalCoinsCollected;
		m_scoreHistory ["TotalGems"] = this.CumulativeScore.TotalGemsCollected;
		m_scoreHistory ["SessionCount"] = this.CumulativeScore.SessionCount;
		m_scoreHistory ["MaxDistanceInSingleRun"] = this.CumulativeScore.MaxDistanceCoveredInSingleRun;
		m_scoreHistory ["MaxCoinsInSingleRun"] = this.CumulativeScore.MaxCoinsInSingleRun;
		m_scoreHistory ["MaxGemsInSingleRun"] = this.CumulativeScore.MaxGemsInSingleRun;
		m_scoreHistory ["MaxScoreInSingleRun"] = this.CumulativeScore.MaxScoreInSingleRun;
		m_scoreHistory ["CurrentLevel"] = m_currentLevelNumber;
		m_scoreHistory ["TotalStars"] = m_totalStars;
		Store (FilePath, m_scoreHistory, false);


	}

	/// <summary>
	/// Raise the onstart event so that rest of the components of the framework are aware that a new session started.
	/// </summary>
	public override void OnSessionStart()
	{
	}

	/// <summary>
	/// Rests the score system so that accumulative score is reset.
	/// </summary>
	public override void ResetAfterSession()
	{
		CurrentSessionScore = null;
		CurrentSessionScore = new SessionScore ();
		m_coinMultiplier = 1;
		
		m_currentSessionLastRecodedCoinsValue = 0;
		m_currentSessionLastRecodedBonusValue = 0;
		
		m_currentSessionLastRecodedDistanceValue = 0;
		m_currentSessionLastRecodedScoreValue = 0;
		
		m_isHighScoreNotifiedInThisSession = false;
	}

	/// <summary>
	/// Raises the session finished event, calculate score data, check for highscore here.
	/// </summary>
	public override void OnSessionFinished()
	{
		// The multiplier is reset before the high-score save. That save does not depend on the
		// multiplier.
		m_coinMultiplier = 1;
		// Must run before AddSessionToCumulativeScore, which the stored max is compared against.
		SaveHighScoreSession ();

		this.CumulativeScore.AddSessionToCumulativeScore (CurrentSessionScore);

	}

	/// <summary>
	/// Raises the enable event - subscribes to addon updates to see if the score multiplier addon is being used.
	/// If it is active, collected coins are multiplied accordingly.
	/// </summary>
	void OnEnable()
	{
		CS_AddOnHandler.OnAddonUpdate += AddonNotification;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable()
	{
		CS_AddOnHandler.OnAddonUpdate -= AddonNotification;
	}

	/// <summary>
	/// Adds the bonus score.
	/// </summary>
	/// <param name="value">Value of bonus score to be added</param>
	public void AddBonusScore(int value)
	{
		CurrentSessionScore.Bonus += value;
	}

	/// <summary>
	/// Call this when a coin is being collected
	/// </summary>
	public void OnCollectingCoin()
	{
		UpdateCoinValueBy (1);
	}

	public void UpdateCoinValueBy(int quantity)
	{
		CurrentSessionScore.CoinsCollected += quantity * m_coinMultiplier;
	}

	/// <summary>
	/// Call this when a gem is being collected
	/// </summary>
	public void OnCollectingGems()
	{
		UpdateGemsValueBy (1);
	}
	public void UpdateGemsValueBy(int quantity)
	{
		CurrentSessionScore.GemsCollected += quantity * m_gemsMultiplier;
	}

	/// <summary>
	/// Scheduler, this update should be called by control system
	/// </summary>
	/// <param name="displacedAmount">The amount by which the player was pushed in this frame.</param>
	/// <param name="deltatTime">Time between current and last frames.</param>
	public override void Scheduler(float displacedAmount,float deltatTime)
	{
		// Update current session score with distance covered every frame.
		CurrentSessionScore.DistanceCovered += displacedAmount;

		// Process the score
		CalculateScore ();

		Dictionary<string, object> data = new Dictionary<string, object> ();

		data.Add ("SessionScore", CurrentSessionScore.Score);
		// The LastFrame entries are the gains since the previous Scheduler call, and they rely on
		// the snapshots updated below.
		data.Add ("SessionScoreLastFrame", CurrentSessionScore.Score - m_currentSessionLastRecodedScoreValue);
		data.Add ("SessionCoins", CurrentSessionScore.CoinsCollected);
		data.Add ("SessionCoinsLastFrame", CurrentSessionScore.CoinsCollected - m_currentSessionLastRecodedCoinsValue);
		data.Add ("SessionDistance", CurrentSessionScore.DistanceCovered);
		data.Add ("SessionDistanceLastFrame", CurrentSessionScore.DistanceCovered - m_currentSessionLastRecodedDistanceValue);

		NotifyScoreUpdate (ScoreUpdateType.kScoreUpdateTypeNormal, data);
		// These snapshots must be taken after CalculateScore and after the notification. Otherwise
		// the deltas for this frame would read as zero.
		m_currentSessionLastRecodedScoreValue = CurrentSessionScore.Score;
		m_currentSessionLastRecodedCoinsValue = CurrentSessionScore.CoinsCollected;
		m_currentSessionLastRecodedDistanceValue = CurrentSessionScore.DistanceCovered;
		m_currentSessionLastRecodedBonusValue = CurrentSessionScore.Bonus;


		CheckAndNotifyHighScore ();

	}

	/// <summary>
	/// Notify rest of the framework on the score system
	/// </summary>
	/// <param name="type">Information in the notification.</param>
	public void NotifyScoreUpdate(ScoreUpdateType type , Dictionary<string, object> userInfo)
	{
		if(OnScoreSystemUpdate != null)
		{
			OnScoreSystemUpdate(type, userInfo);
		}
	}

	/// <summary>
	/// Updates the current level.
	/// </summary>
	public void UpdateCurrentLevel()
	{
		ControlSystem sharedControlSystem = ControlSystem.SharedInstance ();
		int totalObjectives;int totalFinishedObj = 0;
		int numberOfObjectivesLeftToFinish;
		List<object> objList = sharedControlSystem.GetCurrentObjectives ();
		totalObjectives = objList.Count;
		for(int index = 0 ; index < objList.Count ;index++)
		{
			Dictionary<string, object> objective = (Dictionary<string, object>)objList [index];	
			// curState must be a boxed int, because an unboxing cast from any other type throws.
			ObjectiveState crtState = (ObjectiveState)(int)objective ["curState"];
			
			
			if (crtState == ObjectiveState.kObjectiveStateFinished)
				totalFinishedObj++;
		}
		numberOfObjectivesLeftToFinish = totalObjectives - totalFinishedObj;
		if(numberOfObjectivesLeftToFinish <= 0)
		{
			// Level is kept within 1 to 999999999 and advances only when every current objective
			// is finished. An empty objective list also advances it.
			m_currentLevelNumber = Mathf.Clamp(m_currentLevelNumber + 1, 1, 999999999);
			// ControlSystem adds the next objectives when it passes the level-up on.
			Dictionary<string, object> levelInfo = new Dictionary<string, object> ();
			levelInfo.Add ("CurrentLevel", m_currentLevelNumber);
			NotifyScoreUpdate (ScoreUpdateType.kScoreUpdateTypeLevelup, levelInfo);
		}
	}

	#endregion

	#region private methods

	/// <summary>
	/// Addon notification, check if the multiplier addon has been activated.
	/// </summary>
	/// <param name="type">Type of the addon.</param>
	/// <param name="state">State of the addon.</param>
	private void AddonNotification(AddOn type, AddOnState state)
	{
		if (type == AddOn.ScoreMultiplier) {
			if(state == AddOnState.Started)
				m_coinMultiplier = 2;
			else
				m_coinMultiplier = 1;
		}

	}

	private void SaveHighScoreSession()
	{
		if (this.CumulativeScore.MaxScoreInSingleRun < CurrentSessionScore.Score) 
		{
			PlayerPrefs.SetFloat("HighScore",CurrentSessionScore.Score);
			PlayerPrefs.SetFloat("Duration", GameController.m_sessionTime);
			PlayerPrefs.SetInt("Levelno", CurrentLevelNumber);
			PlayerPrefs.SetFloat("Distance",CurrentSessionScore.DistanceCovered);
			PlayerPrefs.SetInt("Coins",CurrentSessionScore.CoinsCollected);
			PlayerPrefs.SetInt("Bonus",CurrentSessionScore.Bonus);
			
		}

		
	}

	/// <summary>
	/// Calculates the score based on the level factor.
	/// </summary>
	private void CalculateScore()
	{
		float newDistance = (CurrentSessionScore.DistanceCovered - m_currentSessionLastRecodedDistanceValue);
		// CoinsCollected already includes the multiplier.
		int newCoins = (CurrentSessionScore.CoinsCollected - m_currentSessionLastRecodedCoinsValue);
		int newBonus = (CurrentSessionScore.Bonus - m_currentSessionLastRecodedBonusValue);

		// Score adds 0.9 × level × (new distance + new coins) plus new bonus, all counted since the
		// last frame. Example: level 2, 10 m, 1 coin and bonus 5 gives 0.9×2×11+5 = 24.8.
		CurrentSessionScore.Score += ((0.9f) * CurrentLevelNumber * (newDistance + newCoins) + newBonus );
		
	}

	private void CheckAndNotifyHighScore()
	{
		// Raised at most once per session. ResetAfterSession clears the flag.
		if (CurrentSessionScore.Score > this.CumulativeScore.MaxScoreInSingleRun && m_isHighScoreNotifiedInThisSession == false) 
		{
			// No alert is raised before the first finished session. The flag also stays false, so
			// the check repeats each frame until a session has been recorded.
			if(this.CumulativeScore.SessionCount == 0)
				return;
			else
				m_isHighScoreNotifiedInThisSession = true;
			NotifyScoreUpdate(ScoreUpdateType.kScoreUpdateTypeHighScore ,null);
		}
	}

	/// <summary>
	/// Sets the score system parameter.
	/// </summary>
	/// <param name="paramName">Parameter name.</param>
	/// <param name="paramValue">Parameter value.</param>
	private void SetScoreSystemParameter(string paramName, object paramValue)
	{
		m_scoreHistory [paramName] = paramValue;
	}

	/// <summary>
	/// Gets the score system parameter value as int.
	/// </summary>
	/// <returns>The score system parameter value as int.</returns>
	/// <param name="paramName">Parameter name.</param>
	private int GetScoreSystemParameterValueAsInt(string paramName)
	{
		return (int)Convert.ToDecimal (m_scoreHistory [paramName]);
	}

	/// <summary>
	/// Gets the score system parameter value as float.
	/// </summary>
	/// <returns>The score system parameter value as float.</returns>
	/// <param name="paramName">Parameter name.</param>
	private float GetScoreSystemParameterValueAsFloat(string paramName)
	{
		return (float)Convert.ToDecimal (m_scoreHistory [paramName]);
	}
	#endregion
	
	
}
