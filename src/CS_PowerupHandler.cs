using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Powerup handler.
/// </summary>
public class CS_PowerupHandler : CS_ComponentBaseClass
{


	#region private members
	// List that serves as the storage for power ups.
	List<object> m_powerupList;
	bool m_isNitroActive = false;
	float m_powerupStrengthToUse = 0;
	float m_powerupFillTime;
	
	#endregion

	#region public delegate
	
	/// <summary>
	/// Notification system for power ups.
	/// </summary>
	public delegate void PowerupNotification(PowerupType type, PowerupState state);
	public static event PowerupNotification OnPowerup;
	#endregion

	#region public properties
	/// <summary>
	/// Gets a value indicating whether this instance is nitro active.
	/// </summary>
	/// <value><c>true</c> if this instance is nitro active; otherwise, <c>false</c>.</value>
	public bool IsNitroActive { get { return m_isNitroActive; } }
	public float PowerupStrength { get { return m_powerupStrengthToUse; } }

	#endregion

	#region methods

	/// <summary>
	/// Init power up system with the specified path.
	/// </summary>
	/// <param name="rootPath">Root path.</param>
	public void Init(string rootPath)
	{
		Dictionary<string, object> scheme = null;
		FilePath = rootPath + "PowerupList.txt";
		Load (FilePath, ref scheme, false);
		// One entry per jet ski, in jet ski index order. The powerup getters index it directly.
		m_powerupList = scheme["Powerups"] as List<object>;
	}

	/// <summary>
	/// Serializes the Powerup data
	/// </summary>
	public override void Serialize()
	{
		Dictionary<string, object> scheme = new Dictionary<string, object> ();

		scheme ["Powerups"] = m_powerupList;

		Store (FilePath, scheme, false);
	}
	/// <summary>
	/// Scheduler, This is typically called in the big chained update of the ControlSystem
	/// </summary>
	/// <param name="displacedAmount">Displaced amount in the frame.</param>
	/// <param name="deltaTime">Delta time of frame.</param>
	public override void Scheduler (float displacedAmount, float deltaTime)
	{
		FillNitro (deltaTime);
	}

	/// <summary>
	/// Raises the session start event.
	/// </summary>
	public override void OnSessionStart ()
	{
		OnStart ();
	}

	/// <summary>
	/// Deinitialize
	/// </summary>
	public override void OnSessionFinished()
	{
		// Stops a running nitro coroutine, but m_isNitroActive is not reset here. OnStart clears
		// it at the next session start.
		StopAllCoroutines ();
	}
	
	/// <summary>
	/// Use the Nitro 
	/// </summary>
	public void UseNitro()
	{	
		// A second use while nitro runs is ignored, so only one drain coroutine ever runs at a
		// time.
		if(m_isNitroActive == false)
			StartCoroutine (UseNitroRoutine ());
	}

	/// <summary>
	/// Upgrades the nitro to the next level.
	/// </summary>
	/// <returns><c>true</c>, if nitro to next level was upgraded, <c>false</c> otherwise.</returns>
	/// <param name="jetskiIndex">Jetski index.</param>
	public bool UpgradeNitroToNextLevel(int jetskiIndex)
	{
		bool result = true;
		int crtLevel;
		float fullStrength,newBoost;
		List<object> levelList;
		Dictionary<string, object> nextLevelResource;

		crtLevel = Mathf.RoundToInt (GetPowerupParameterValue ("CurrentLevel", jetskiIndex));

		levelList = GetPowerupParameterValueAsObject ("Levels",jetskiIndex) as List<object>;

		// If there are more upgrades
		if (crtLevel < levelList.Count)
		{

			// Levels is indexed by CurrentLevel, so the entry at the current level describes the
			// next upgrade. Example: CurrentLevel 2 reads Levels[2] and then stores 3.
			nextLevelResource =  levelList [crtLevel] as Dictionary<string , object>;

			fullStrength = GetPowerupParameterValue ("Duration", jetskiIndex);
			newBoost = (float)Convert.ToDecimal (nextLevelResource ["BoostBy"]);
			// Duration grows by BoostBy on each upgrade. Example: Duration 5 with BoostBy 1.5
			// becomes 6.5.
			fullStrength = fullStrength + newBoost;

			// Set the new level
			crtLevel = crtLevel + 1;

			SetPowerupParameter ("CurrentLevel", crtLevel,jetskiIndex);

			SetPowerupParameter ("Duration",fullStrength,jetskiIndex);
			
		}
		else
		{
			result = false;
		}

		return result;
	}


	/// <summary>
	/// Gets the current level of the nitro power up.
	/// </summary>
	/// <returns>The nitro level.</returns>
	public int GetNitroLevel()
	{
		return Mathf.RoundToInt (GetPowerupParameterValue ("CurrentLevel",-1));
	}

	/// <summary>
	/// Gets the nitro boost factor.</summary>
	/// <returns>The nitro boost factor.</returns>
	public float GetNitroBoostFactor()
	{
		return GetPowerupParameterValue ("BoostFactor", -1);
	}


	/// <summary>
	/// Gets the next level nitro cost.
	/// </summary>
	/// <returns>The next level nitro cost.</returns>
	/// <param name="jetskiIndex">Jetski index.</param>
	public int GetNextLevelNitroCost(int jetskiIndex)
	{
	
		int crtLevel = Mathf.RoundToInt(GetPowerupParameterValue ("CurrentLevel", jetskiIndex));
		List<object> levelList;

		levelList = GetPowerupParameterValueAsObject ("Levels",jetskiIndex) as List<object>;

		// At max level the last entry's cost is returned, so callers must check the level
		// themselves to know whether an upgrade is left.
		if (crtLevel >= levelList.Count)
						crtLevel = levelList.Count - 1;

		Dictionary<string,object> nextLevelInfo = levelList [crtLevel] as Dictionary<string , object>;

		return (int)Convert.ToDecimal (nextLevelInfo ["Cost"]);
	}

	public int GetNextLevelNitroBoostInPercent(int jetskiIndex)
	{
		int crtLevel = Mathf.RoundToInt(GetPowerupParameterValue ("CurrentLevel",jetskiIndex));
		List<object> levelList;
		levelList = GetPowerupParameterValueAsObject ("Levels",jetskiIndex) as List<object>;

		if (crtLevel >= levelList.Count)
						crtLevel = levelList.Count - 1;

		Dictionary<string,object> nextLevelInfo = levelList [crtLevel] as Dictionary<string , object>;

		float factor = (float)Convert.ToDecimal (nextLevelInfo ["BoostBy"]);

		float minDuration = GetPowerupParameterValue ("MinDuration",jetskiIndex);
		float maxDuration = GetPowerupParameterValue ("MaxDuration",jetskiIndex);

		// BoostBy is shown as a percentage of the Max-Min duration range. Example: BoostBy 1, Min
		// 4, Max 9 gives 20.
		return Mathf.RoundToInt ((factor / (maxDuration - minDuration) * 100));


	}

	public float GetNitroFullStrength()
	{
		return GetPowerupParameterValue ("Duration", -1);
	}

	public float GetNitroMinDuration()
	{
		return GetPowerupParameterValue ("MinDuration",-1);
	}
	public float GetNitroMaxDuration()
	{
		return GetPowerupParameterValue ("MaxDuration",-1);
	}

	public float GetNitroMinDurationForJetSkiAtIndex(int index)
	{
		return GetPowerupParameterValue ("MinDuration",index);
	}

	public float GetNitroMaxDurationForJetSkiAtIndex(int index)
	{
		return GetPowerupParameterValue ("MaxDuration",index);
	}

	public float GetNitroLevelForJetSkiAtIndex(int index)
	{
		return GetPowerupParameterValue ("CurrentLevel",index);
	}
	
	public float GetNitroFullStrengthForJetSkiAtIndex(int index)
	{
		return GetPowerupParameterValue ("Duration", index);
	}


	#endregion

	#region private methods

	/// <summary>
	/// Notifications
	/// </summary>
	/// <param name="type">Powerup type that the notification is about.</param>
	/// <param name="state">Powerup state</param>
	private void NotifyAboutPowerup(PowerupType type, PowerupState state)
	{
		if (OnPowerup != null) {
			OnPowerup(type, state);
				}
	}

	/// <summary>
	/// Gets the powerup parameter value.
	/// </summary>
	/// <returns>The powerup parameter value.</returns>
	/// <param name="paramName">Parameter name.</param>
	/// <param name="jetskiIndex">Jetski index.</param>
	private float GetPowerupParameterValue(string paramName , int jetskiIndex = -1)
	{

		Dictionary<string , object> powerUpInfo;

		// -1 means the jet ski currently selected in ControlSystem. Other values index
		// m_powerupList directly.
		if(jetskiIndex == -1)
			jetskiIndex = ControlSystem.SharedInstance().JetskiIndex;


		powerUpInfo = m_powerupList[jetskiIndex] as Dictionary<string,object>;
		// Values go through decimal, so any numeric type read from the file is accepted.
		return (float)Convert.ToDecimal (powerUpInfo [paramName]);
	}

	/// <summary>
	/// Gets the powerup parameter value as object (sometimes the value is not directly the int, but a link an internal object).
	/// </summary>
	/// <returns>The powerup parameter value as object.</returns>
	/// <param name="paramName">Parameter name.</param>
	/// <param name="jetskiIndex">Jetski index.</param>
	private object GetPowerupParameterValueAsObject(string paramName , int jetskiIndex = -1)
	{
		Dictionary<string , object> powerUpInfo;
		
		if(jetskiIndex == -1)
			jetskiIndex = ControlSystem.SharedInstance().JetskiIndex;
	
		powerUpInfo = m_powerupList[jetskiIndex] as Dictionary<string,object>;
		return powerUpInfo [paramName];
		
	}

	/// <summary>
	/// Sets the powerup parameter.
	/// </summary>
	/// <param name="paramName">Parameter name.</param>
	/// <param name="paramValue">Parameter value.</param>
	/// <param name="jetskiIndex">Jetski index.</param>
	private void SetPowerupParameter(string paramName,float paramValue, int jetskiIndex = -1)
	{
		if(jetskiIndex == -1)
			jetskiIndex = ControlSystem.SharedInstance().JetskiIndex;

		Dictionary<string , object> powerUpInfo;
		

		powerUpInfo = m_powerupList[jetskiIndex] as Dictionary<string,object>;
		// Writes a float into the loaded scheme. Serialize then persists the same list object.
		powerUpInfo[paramName] = paramValue;


	}
	/// <summary>
	/// Coroutine handling the nitro power up
	/// </summary>
	/// <returns>Co-routine</returns>
	private IEnumerator UseNitroRoutine()
	{
		
		ControlSystem.SharedInstance().CheckObjectiveWithIntTarget(ActionType.kActionTypeUsePowerup, "Nitro", 1, -1);
		m_isNitroActive = true;
		NotifyAboutPowerup (PowerupType.kPowerupNitro, PowerupState.kPowerupStarted);

		// Strength drains by real frame time, so a full tank lasts about Duration seconds. The
		// loop ends at zero or just below, and the next fill starts from that value.
		while (m_powerupStrengthToUse > 0)
		{
			m_powerupStrengthToUse -= Time.deltaTime;
			NotifyAboutPowerup (PowerupType.kPowerupNitro, PowerupState.kPowerupUpdated);
			yield return null;
		}

		NotifyAboutPowerup (PowerupType.kPowerupNitro, PowerupState.kPowerupFinished);
		m_isNitroActive = false;
	}

	/// <summary>
	/// Fills the nitro.
	/// </summary>
	/// <param name="deltaTime">Delta time.</param>
	private void FillNitro(float deltaTime)
	{
		// Get fill time and max time nitro can be activated for
		float maxTime = GetPowerupParameterValue ("Duration",-1);
		float fillTime = GetPowerupParameterValue ("FillTime",-1);

		// Fill nitro only if the nitro isn't active and the nitro isn't full yet
		if(m_isNitroActive == false && m_powerupStrengthToUse < maxTime)
		{
			// Fill rate is maxTime per fillTime seconds, so an empty tank refills in fillTime
			// seconds at any Duration. Example: Duration 6, FillTime 30, deltaTime 0.02 adds 0.004
			// per call. The fill may overshoot maxTime by one step, because only the check before
			// it is against maxTime.
			float amountToFill = (deltaTime / fillTime) * maxTime;
			m_powerupStrengthToUse += amountToFill;
			NotifyAboutPowerup (PowerupType.kPowerupNitro, PowerupState.kPowerupUpdated);
		}
	}

	/// <summary>
	/// Raises the start event.
	/// </summary>
	private void OnStart()
	{
		m_isNitroActive = false;
		// Each session starts with a full tank equal to the current jet ski's Duration.
		m_powerupStrengthToUse =  GetPowerupParameterValue ("Duration",-1);
		NotifyAboutPowerup (PowerupType.kPowerupNitro, PowerupState.kPowerupUpdated);
	}
	#endregion
}
