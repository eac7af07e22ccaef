/*
 * Connects game-state events to the in-game HUD (m_inGameUIHandler) and the checkpoint UI
 * (m_checkPointUIHandler). Awake stores a static instance and schedules OnGameLoaded 0.1 s later;
 * that method activates one UI root by game mode and, outside checkpoint mode, starts the session.
 * OnEnable subscribes handlers to static events from ControlSystem and the powerup, add-on,
 * health, checkpoint and countdown handlers, and OnDisable removes them. The score, coin, level,
 * time and star properties cache their last value and forward only changes to the UI. When a
 * checkpoint ends, the game slows, the crash and analytics are triggered, and a coroutine later
 * restores time and shows the result screen.
 */
using UnityEngine;


using System;
using System.Collections;
using System.Collections.Generic;

public class InGameUIController : MonoBehaviour
{
	public PlayUIHandler m_inGameUIHandler;
	public CheckPointUIHandler m_checkPointUIHandler;
	
	public GameObject CheckPointMenuSystem;
	
	public CBoatFollow cBoatFollow;
	
	/// <summary>
	/// -1 works as a "nothing shown yet" value: any real value differs from it, so the first
	/// assignment always reaches the UI.
	/// </summary>
	private long m_currentScore = -1;
	private int	m_currentCoin = -1;
	private int m_currentLevel = -1;
	private int m_cpRemainingTime = -1;
	private int m_cpStarsEarned = -1;
	
	
    public ObjectiveCompletePanel m_completePanelRef;
    public ObjectiveCompleteSuccessPanel m_completeSuccessPanelRef;
	
	/// <summary>
	/// Distance in metres of the next milestone notice. Reset sets it to 500, and
	/// CheckDistanceCovered moves it forward.
	/// </summary>
	private float m_nextDistanceTarget;
	
	/// <summary>
	/// The setter skips the UI call when the value is unchanged. Only the play HUD shows the score.
	/// </summary>
	public long CurrentScore
	{
		get { return m_currentScore;}
		set
		{
			if(value != m_currentScore)
			{
				m_currentScore = value;
				m_inGameUIHandler.SetScore(m_currentScore);
			}
		}
	}
	
	/// <summary>
	/// Coins go to both handlers so the HUD and the checkpoint screen show the same count.
	/// </summary>
	public int CurrentCoin
	{
		get { return m_currentCoin;}
		set
		{
			if(value != m_currentCoin)
			{
				m_currentCoin = value;
				m_inGameUIHandler.SetCoin(m_currentCoin);
				m_checkPointUIHandler.SetCoin(m_currentCoin);
			}
		}
	}
	
	/// <summary>
	/// A value of -1 is stored but not shown, so the labels keep the previous level.
	/// </summary>
	public int CurrentLevel
	{
		get { return m_currentLevel;}
		set
		{
			if(value != m_currentLevel)
			{
				m_currentLevel = value;
				
				if(m_currentLevel != -1) {
					m_inGameUIHandler.SetLevel(m_currentLevel);
					m_checkPointUIHandler.SetLevel(m_currentLevel);
				}
			}
		}
	}

	/// <summary>
	/// Only the checkpoint UI shows remaining time.
	/// </summary>
	public int RemainingTime
	{
		get { return m_cpRemainingTime;}
		set
		{
			if(value != m_cpRemainingTime)
			{
				m_cpRemainingTime = value;
				m_checkPointUIHandler.SetRemainingTime(m_cpRemainingTime);
			}
		}
	}

	public int StarsEarned
	{
		get { return m_cpStarsEarned;}
		set
		{
			if(value != m_cpStarsEarned)
			{
				m_cpStarsEarned = value;
				m_checkPointUIHandler.SetStars(m_cpStarsEarned);
			}
		}
	}

	
	/// <summary>
	/// Awake sets this and OnDestroy clears it, so SharedInstance returns null after the component
	/// is destroyed. With several instances, the last one to run Awake wins, and destroying any of
	/// them clears it.
	/// </summary>
	private static InGameUIController m_instance;
	void Awake()
	{
		m_instance = this;
		// Invoke finds the method by its string name, so renaming OnGameLoaded means it is no
		// longer called, without any compile error.
		Invoke("OnGameLoaded",0.1f);
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	public static InGameUIController SharedInstance()
	{
		return m_instance;
	}
	
	// Use this for initialization
	void Start () 
	{
		// Reset runs first so the level and the distance milestone are set before the session
		// values are pushed.
		Reset();
		CurrentScore = ControlSystem.SharedInstance().GetSessionScore();
		CurrentCoin = ControlSystem.SharedInstance().GetSessionCoins();
		// Casting the decimal to int truncates it, so a max time of 59.9 shows as 59.
		RemainingTime = (int)Convert.ToDecimal(ControlSystem.SharedInstance().GetCurrentCheckPointMaxTime());
		StarsEarned = 0;
	}
	
	
	public void OnEnable()
	{
		
		// Each subscription here must have a matching removal in OnDisable. The events are static
		// and would otherwise keep calling this component.
		ControlSystem.OnControlSystemUpdate += UpdateUI;
		
		CS_PowerupHandler.OnPowerup += PowerupNotification;
		CS_AddOnHandler.OnAddonUpdate += AddonNotification;
		CS_HealthHandler.OnHealthUpdate += HealthSystemNotification;
		
		CS_CheckPointHandler.OnCheckPointSystemUpdate += CheckPointNotification;
		
        CommonScreenHandler.OnCountdownFinish += CountDownFinishNotification;
	}

	public void OnDisable()
	{
		
		ControlSystem.OnControlSystemUpdate -= UpdateUI;
		
		CS_PowerupHandler.OnPowerup -= PowerupNotification;
		CS_AddOnHandler.OnAddonUpdate -= AddonNotification;
		
		
		CS_HealthHandler.OnHealthUpdate -= HealthSystemNotification;
		CS_CheckPointHandler.OnCheckPointSystemUpdate -= CheckPointNotification;
		
		CommonScreenHandler.OnCountdownFinish -= CountDownFinishNotification;
	}

	/// <summary>
	/// Dispatches ControlSystem notifications by type. Each branch reads its own userInfo keys, and
	/// a missing key throws KeyNotFoundException.
	/// </summary>
	private void UpdateUI(ControlSystemNotificationType type,Dictionary<string,object> userInfo)
	{
		if(type == ControlSystemNotificationType.kCSNScoreUpdate)
		{
			// The score goes through decimal and float and is rounded to the nearest int, so
			// 1234.6 becomes 1235.
			CurrentScore = Mathf.RoundToInt((float)Convert.ToDecimal(userInfo["SessionScore"]));
			// This unboxing cast needs the boxed value to be exactly an int; a long or a float
			// throws InvalidCastException.
			CurrentCoin = (int)userInfo["SessionCoins"];
			
			float sessionDistance = (float)Convert.ToDecimal(userInfo["SessionDistance"]);
			CheckDistanceCovered(sessionDistance);
		}
		else if(type == ControlSystemNotificationType.kCSNLevelup)
		{
			CurrentLevel = (int)userInfo["CurrentLevel"];
			
			DisplayNotification("LEVEL UP");
		}
		else if(type == ControlSystemNotificationType.kCSNHighScore)
		{
			m_inGameUIHandler.DisplayGameEventNotification(GameEventType.HighScore,"HIGH SCORE",true);
		}
		else if(type == ControlSystemNotificationType.kCSNObjectiveFinished)
		{
			int level = ControlSystem.SharedInstance().CurrentLevelNumber;	
        	float multiplier =  ControlSystem.SharedInstance().GetCurrentLevelUpMultiplier();
		
			string notifyText = userInfo["title"] as string;
			int numericTarget = (int)userInfo["numericTarget"];
			
			// Scales the objective target by the level-up multiplier and rounds it with
			// Convert.ToInt32, so 40 × 1.3 gives 52. The result goes to Utility.ClosestMultiple
			// with 5 and is then placed into the title's {0} placeholder. Braces in the title that
			// are not a valid placeholder throw FormatException.
			float newTarget = numericTarget * multiplier;
			int newTargetInt = Convert.ToInt32(newTarget);
			
			newTargetInt = Utility.ClosestMultiple<int> (newTargetInt, 5);
			
			string finalNotifyText =  string.Format(notifyText,newTargetInt);
			
			m_inGameUIHandler.DisplayGameEventNotification(GameEventType.OnObjectiveFinished,finalNotifyText.ToUpper(),true);
			
			// FlurryDict is a shared static dictionary. It must be cleared before Add, or a key
			// left from an earlier event throws ArgumentException.
			FlurryInterface.FlurryDict.Clear();
			
			int lvl = 	ControlSystem.SharedInstance().GetCurrentLevel();
			FlurryInterface.FlurryDict.Add("Level"+lvl,finalNotifyText);
			FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.ObjectiveBreakUp,FlurryInterface.FlurryDict);
		}
		else if(type == ControlSystemNotificationType.kCSNGemsSpent)
		{
			m_inGameUIHandler.DisplayGameEventNotification(GameEventType.Gem,"GEM",true);
		}
	}
	
	/// <summary>
	/// While Armour is active the nitro button is turned off, and it is turned back on when Armour
	/// finishes.
	/// </summary>
	private void AddonNotification(AddOn addon,AddOnState state)
	{
		if(addon == AddOn.Armour)
		{
			if(state == AddOnState.Started)
			{
				DisableButtons();
			}else if(state == AddOnState.Finished)
			{
				UpdateButtonsState();
			}
		}
	}
	
	private void PowerupNotification(PowerupType type,PowerupState state)
	{
		// Only nitro is handled; every other powerup type is ignored.
		if(type == PowerupType.kPowerupNitro)
		{
		
			switch(state)
			{
			case PowerupState.kPowerupStarted:
				DisableButtons();
				break;
			case PowerupState.kPowerupFinished:
				break;
			case PowerupState.kPowerupUpdated:
				
				float maxNitro = ControlSystem.SharedInstance().GetFullNitroStrength();
				float currentNitro = ControlSystem.SharedInstance().GetCurrentNitroStrength();
				
				// The nitro fraction is clamped to 0..1. For example, 45 of 50 gives 0.9, which is
				// not above 0.9, so the button stays off; 46 gives 0.92 and turns it on.
				float percentage = currentNitro / maxNitro;
				percentage = Mathf.Clamp01(percentage);
				m_inGameUIHandler.SetNitroLevel(percentage);
				
				if(percentage > 0.9f)
				{
					m_inGameUIHandler.SetButtonState(InGameButton.kInGameButtonNitro,true);
				}
				else
				{
					m_inGameUIHandler.SetButtonState(InGameButton.kInGameButtonNitro,false);
				}
				break;
			}
		}
	}
	
	public void HealthSystemNotification(Dictionary<string,object> userInfo)
	{
		float currentHealth = (float)Convert.ToDecimal(userInfo["CurrentHealth"]);
		// Health is scaled by 0.01, so 75 fills the bar to 0.75.
		m_inGameUIHandler.SetHealthLevel(currentHealth * .01f);
	}
	
	
	
	/// <summary>
	/// Any state other than in-progress ends the session and leads to the result screen.
	/// In-progress updates only refresh the remaining time.
	/// </summary>
	private void CheckPointNotification(Dictionary<string,object> userInfo)
	{
		// The state can arrive boxed as any numeric type; converting through decimal lets it be
		// cast to the enum.
		CheckPointState state = (CheckPointState)(int)Convert.ToDecimal(userInfo["CheckPointState"]);
		if(state != CheckPointState.kCheckPointInProgress)
		{
			Debug.Log("Show check point result screen");
			
			ControlSystem.SharedInstance().OnSessionFinished();
		    JetSki.instance.OnCrash();
			
			FlurryInterface.FlurryDict.Clear();
			FlurryInterface.FlurryDict.Add("CheckPointNo",(ControlSystem.SharedInstance().GetCheckPointLevel()+1).ToString());	
			FlurryInterface.FlurryDict.Add("coins",FlurryInterface.SharedInstance.GetRange(ControlSystem.SharedInstance().GetSessionCoins()));
			FlurryInterface.FlurryDict.Add("Gems",FlurryInterface.SharedInstance.GetRange(ControlSystem.SharedInstance().GetSessionGems()));
			FlurryInterface.FlurryDict.Add("Level",ControlSystem.SharedInstance().CurrentLevelNumber.ToString());	
			FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.CheckPoint,FlurryInterface.FlurryDict);
			
			m_inGameUIHandler.m_uiNotification.HideAllUINotifications();
			// WaitForSeconds uses scaled time, so at 0.4 the 2 s delay for success lasts about 5
			// real seconds (2 / 0.4).
			Time.timeScale = 0.4f;
			
			CBoatFollow.isInCheckpointCinematicCameraMode = true;
			
			AdsInterface.SharedInstance().LoadInterstitial();
				
				
				// The branch uses ControlSystem's current checkpoint status rather than the state
				// from the event. Success gets the cinematic camera and the longer delay.
				if(ControlSystem.SharedInstance().GetCurrentCheckpointStatus() == (int)CheckPointState.kCheckPointSuccess)
				{	
					m_inGameUIHandler.DisplayGameEventNotification(GameEventType.OnCheckPointFinished,"Check point finished",true);
			
					cBoatFollow.EnableCinematicCameraCheckpoint();
					
					StartCoroutine(ShowCheckpointResultScreen(state,2f));
				}else {
					
					m_inGameUIHandler.DisplayGameEventNotification(GameEventType.OnCheckPointFinished,"Time's up!",true);
					StartCoroutine(ShowCheckpointResultScreen(state,1f));
				}
			}
		else
		{
			RemainingTime = (int)userInfo["RemainingTime"];
		}
	}
	
	/// <summary>
	/// Runs as a coroutine on this component. Time scale is set back to 1 only when the delay ends,
	/// just before the result screen opens.
	/// </summary>
	IEnumerator ShowCheckpointResultScreen(CheckPointState status, float delay) {
		
		yield return new WaitForSeconds(delay);
		
		Time.timeScale = 1;
		CheckPointResultMenuHandler.Instance.ShowResultScreen(status);
	}
	
	/// <summary>
	/// In checkpoint mode the session starts only when the countdown finishes; other modes start it
	/// in OnGameLoaded.
	/// </summary>
	private void CountDownFinishNotification ()
	{
		ControlSystem cs = ControlSystem.SharedInstance();
		
		if(cs.Mode == GameMode.kGameModeCheckPoint)
		{
			cs.OnSessionStart();
		}
	}
	
	/// <summary>
	/// Returns false outside checkpoint mode, because the acceleration and brake buttons belong to
	/// the checkpoint UI.
	/// </summary>
	public bool IsAccelerationPressed()
	{
	    bool isPressed = false;
	    
		if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint)
		{
		    isPressed = m_checkPointUIHandler.m_accelerationButton.IsPressed;
		}
		
		return isPressed;
	}
	
	public bool IsBrakePressed()
	{
	    bool isPressed = false;
	    
		if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint)
		{
		    isPressed = m_checkPointUIHandler.m_brakeButton.IsPressed;
		}
		
		return isPressed;
	}
	
	
	public void Reset()
	{
		m_nextDistanceTarget = 500;
		
		// Reads the level again from ControlSystem; if it equals the cached value, the setter
		// sends nothing to the UI.
		CurrentLevel = ControlSystem.SharedInstance().GetCurrentLevel();
		
		m_checkPointUIHandler.Reset();
	}
	
	public void HideAllInGameNotifications()
	{
		m_inGameUIHandler.m_uiNotification.HideAllUINotifications();
	}
	
	/// <summary>
	/// Runs once, 0.1 s after Awake. Per-mode play counters are kept in PlayerPrefs; GetInt returns
	/// 0 for a missing key, so the first play stores 1.
	/// </summary>
	private void OnGameLoaded()
	{
		ControlSystem cs = ControlSystem.SharedInstance();
		
		if(cs.Mode == GameMode.kGameModeCheckPoint)
		{
			m_inGameUIHandler.gameObject.SetActive(false);
			CheckPointMenuSystem.SetActive(true);
		}
		else
		{
			m_inGameUIHandler.gameObject.SetActive(true);
			CheckPointMenuSystem.SetActive(false);
			
			cs.OnSessionStart();
		}
			
		switch(ControlSystem.SharedInstance().Mode)
		{
		case GameMode.kGameModeEndless:

			int endlessPlays = PlayerPrefs.GetInt("TotalEndlessCurrentLevel");
			endlessPlays++;
			PlayerPrefs.SetInt("TotalEndlessCurrentLevel",endlessPlays);
		break;
		case GameMode.kGameModeCheckPoint:

			int checkPointPlays = PlayerPrefs.GetInt("TotalCheckPointsCurrentLevel");
			checkPointPlays++;
			PlayerPrefs.SetInt("TotalCheckPointsCurrentLevel",checkPointPlays);
			
		break;
		case GameMode.kGameModeChallenge:

			int challengePlays = PlayerPrefs.GetInt("TotalChallengesCurrentLevel");
			challengePlays++;
			PlayerPrefs.SetInt("TotalChallengesCurrentLevel",challengePlays);
			
	
		break;
		default:
			break;
		}


	}

    private void UpdateButtonsState()
    {
    	
   		m_inGameUIHandler.SetButtonState(InGameButton.kInGameButtonNitro,true);
    }
	
	private void DisableButtons()
	{
		
		m_inGameUIHandler.SetButtonState(InGameButton.kInGameButtonNitro,false);
	}
	
	private void DisplayNotification(string notifyText)
	{
		m_inGameUIHandler.DisplayNotification(notifyText);
	}
	
	/// <summary>
	/// A milestone shows only when the distance lies within 50 m above the target. At 512 m, "500
	/// M" shows and the target becomes 1000; at 1003 m, "1000 M" shows and the target becomes 2000.
	/// An update that jumps past the window shows nothing and leaves the target unchanged.
	/// </summary>
	void CheckDistanceCovered(float distanceCovered)
	{
		if(distanceCovered >= m_nextDistanceTarget && 
			distanceCovered < (m_nextDistanceTarget + 50))
		{
			string notifyText = string.Format("{0} M",m_nextDistanceTarget);
			
			DisplayNotification(notifyText);
	
			if(distanceCovered >= 1000) m_nextDistanceTarget += 1000;
			else if(distanceCovered >= 500) m_nextDistanceTarget = 1000;
		}
	}
}
