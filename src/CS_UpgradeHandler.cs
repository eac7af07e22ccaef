using UnityEngine;
using System.Collections.Generic;
using System;

using VoxelBusters.AssetPublishingKit;
using MiniJSON;
using VoxelBusters.Utility;
using VoxelBusters.UserInterface;

// Public class CS_UpgradeHandler - Contains and manages upgrade and jetski specification..
public class CS_UpgradeHandler : CS_ComponentBaseClass
{
	// Player jetski list.
	private List<object> m_jetskiList;

	public void Init(string rootPath)
	{
		// Load fills this through ref; the spec must have a top-level JetSkiSpecifications list.
		Dictionary<string, object> scheme = null;

		// Initialize the path of document.
		FilePath = rootPath+"JetSkiSpecifications.txt";

		// Load the jetski data from document.
		Load(FilePath, ref scheme, false);

		// Save it into local member.
		m_jetskiList = scheme["JetSkiSpecifications"] as List<object>;
	}

	public override void Serialize()
	{
		// Writes the list back under the same key Init reads, keeping the file loadable.
		Dictionary<string, object> scheme = new Dictionary<string, object>();
		scheme["JetSkiSpecifications"] = m_jetskiList;
		Store(FilePath, scheme, false);
	}

	public delegate void UpgradeNotification(UpgradeType type, Dictionary<string, object> data);
	public static event UpgradeNotification OnUpgrade;

	public bool UpgradeToNextLevel(UpgradeType type, int jetskiIndex)
	{
		bool status = false;
		string upgradeString = GetUpgradeStringFromType(type);

		// Check whether user is able to upgrade jetski or not.
		int currentLevel =  Mathf.RoundToInt(GetJetSkiParameterValue(upgradeString, "CurrentLevel", jetskiIndex));
		List<object> levelLists = GetJetSkiParameter(upgradeString, "Levels", jetskiIndex) as List<object>;
		// CurrentLevel indexes Levels, so it equals Levels.Count once every level is bought and no
		// further upgrade is offered.
		if(currentLevel < levelLists.Count)
		{
			// 1 -- Fetch the price and boost details from jetski specification file.
			Dictionary<string, object> paramList = levelLists[currentLevel] as Dictionary<string, object>;

			int cost = (int)Convert.ToDecimal(paramList["Cost"]);
			// Coins are checked and deducted through the lifetime total; a shortfall only notifies
			// the control system and leaves stats untouched.
			if(ControlSystem.SharedInstance().GetTotalCoinsInLifetime() >= cost) 
			{
				float currentValue = GetJetSkiParameterValue(upgradeString, "CurrentValue", jetskiIndex);
				float boostFactor = (float)Convert.ToDecimal(paramList["BoostBy"]);

				float newValue = currentValue + boostFactor;

				float minValue = GetJetSkiParameterValue(upgradeString, "MinValue", jetskiIndex);
				float maxValue = GetJetSkiParameterValue(upgradeString, "MaxValue", jetskiIndex);

				// Limits may be stored in either order, so the smaller one is used as the floor
				// and the larger as the ceiling; a negative BoostBy can therefore lower the stat
				// without passing MinValue.
				newValue = Mathf.Clamp(newValue, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));

				Debug.Log(newValue);
				// 2 - Increment upgrade level.
				currentLevel++;

				// 3 - Save information into local variable.
				SetJetSkiParameter(upgradeString, "CurrentValue", newValue, jetskiIndex);

				// 4 - Save the level.
				SetJetSkiParameter(upgradeString, "CurrentLevel", currentLevel, jetskiIndex);

				// 5 - Deduct coin.
				ControlSystem.SharedInstance().SetTotalCoins(ControlSystem.SharedInstance().GetTotalCoinsInLifetime() - cost);

				// 6 - Notify "Upgrade" script.
				Dictionary<string, object> newParamList = new Dictionary<string, object> ();
				// Listeners receive only the new value, not the level or cost.
				newParamList["CurrentValue"] = newValue;
				NotifyAboutUpgrade(type, newParamList);

				status = true;
			}
			else 
			{
				ControlSystem.SharedInstance().NotifyInsufficientCoin();
			}
		}
		return status;
	}

	/// <summary>
	/// This getter and the ones below with no index read the currently selected jetski.
	/// </summary>
	public float GetJetSkiTopSpeed()
	{
		string upgradeString = GetUpgradeStringFromType(UpgradeType.kUpgradeSpeed);
		return GetJetSkiParameterValue(upgradeString, "CurrentValue");
	}

	public float GetJetSkiAcceleration()
	{
		string upgradeString = GetUpgradeStringFromType(UpgradeType.kUpgradeAcceleration);
		return GetJetSkiParameterValue(upgradeString, "CurrentValue");
	}

	public float GetJetSkiSteerSensitivityMultiplier()
	{
		string upgradeString = GetUpgradeStringFromType(UpgradeType.kUpgradeHandling);
		return GetJetSkiParameterValue(upgradeString, "CurrentValue");
	}

	public float GetJetSkiMaxLimit(UpgradeType type)
	{
		string upgradeString = GetUpgradeStringFromType(type);
		return GetJetSkiParameterValue(upgradeString, "MaxValue");
	}

	public float GetJetSkiMinLimit(UpgradeType type)
	{
		string upgradeString = GetUpgradeStringFromType(type);
		return GetJetSkiParameterValue(upgradeString, "MinValue");
	}

	public float GetJetSkiCurrentValue(UpgradeType type)
	{
		string upgradeString = GetUpgradeStringFromType(type);
		return GetJetSkiParameterValue(upgradeString, "CurrentValue");
	}

	public float GetMaxLimitForJetSkiAtIndex(int jetskiIndex, UpgradeType type)
	{
		string upgradeString = GetUpgradeStringFromType(type);
		return GetJetSkiParameterValue(upgradeString, "MaxValue", jetskiIndex);
	}

	public float GetMinLimitForJetSkiAtIndex(int jetskiIndex, UpgradeType type)
	{
		string upgradeString = GetUpgradeStringFromType(type);
		return GetJetSkiParameterValue(upgradeString, "MinValue", jetskiIndex);
	}

	public float GetCurrentValueForJetSkiAtIndex(int jetskiIndex, UpgradeType type)
	{
		string upgradeString = GetUpgradeStringFromType(type);
		return GetJetSkiParameterValue(upgradeString, "CurrentValue", jetskiIndex);
	}

	public float GetCurrentLevelForJetSkiAtIndex(int jetskiIndex, UpgradeType type)
	{
		string upgradeString = GetUpgradeStringFromType(type);
		return GetJetSkiParameterValue(upgradeString, "CurrentLevel", jetskiIndex);
	}

	// Cost of the upgrade.
	public int GetNextLevelCostForJetSkiAtIndex(int jetskiIndex, UpgradeType type)
	{
		string upgradeString = GetUpgradeStringFromType(type);
		// Return maximum when the request exceed the limit.
		int currentLevel =  Mathf.RoundToInt(GetJetSkiParameterValue(upgradeString, "CurrentLevel", jetskiIndex));
		List<object> levelLists = GetJetSkiParameter(upgradeString, "Levels", jetskiIndex) as List<object>;
		// Past the last level the cost of the last level is still returned, so callers must
		// compare CurrentLevel with the level count to show a maxed stat.
		if(currentLevel >= levelLists.Count)
		{
			currentLevel = levelLists.Count - 1;
		}
		// Fetch the price and boost details from jetski specification file.
		Dictionary<string, object> paramList = levelLists[currentLevel] as Dictionary<string, object>;

		return (int)Convert.ToDecimal(paramList["Cost"]);
	}

	public int GetNextLevelBoostInPercentForJetSkiAtIndex(int jetskiIndex, UpgradeType type)
	{
		string upgradeString = GetUpgradeStringFromType(type);
		// Return maximum when the request exceed the limit.
		int currentLevel =  Mathf.RoundToInt(GetJetSkiParameterValue(upgradeString, "CurrentLevel", jetskiIndex));
		List<object> levelLists = GetJetSkiParameter(upgradeString, "Levels", jetskiIndex) as List<object>;
		// Past the last level the boost of the last level is reported, as in the cost lookup.
		if(currentLevel >= levelLists.Count)
		{
			currentLevel = levelLists.Count - 1;
		}
		// Fetch the price and boost details from jetski specification file.
		Dictionary<string, object> paramList = levelLists[currentLevel] as Dictionary<string, object>;

		float boostFactor = (float)Convert.ToDecimal(paramList["BoostBy"]);

		float minValue = GetJetSkiParameterValue(upgradeString, "MinValue", jetskiIndex);
		float maxValue = GetJetSkiParameterValue(upgradeString, "MaxValue", jetskiIndex);

		// Percent of the full stat range that this level's boost covers; the sign is dropped so a
		// falling stat still reads as a gain. Example: BoostBy 2, MinValue 10, MaxValue 30 gives 2
		// / 20 * 100 = 10. Equal limits divide by zero.
		return Mathf.RoundToInt(Mathf.Abs(boostFactor) / Mathf.Abs(maxValue - minValue) * 100);
	}

	private void SetJetSkiParameter(string upgradeType, string paramName, object paramValue, int jetskiIndex = -1)
	{
		// Check whether player is writting detail of current jetski.
		if(jetskiIndex == -1)
		{
			jetskiIndex = ControlSystem.SharedInstance().JetskiIndex;
		}

		// Fetch the jetski details dictionary from jetski list.
		Dictionary<string, object> jetskiDetail = m_jetskiList[jetskiIndex] as Dictionary<string, object>;

		// Fetch the parameter dictionary from jetski list.
		Dictionary<string, object> paramDictionary = jetskiDetail[upgradeType] as Dictionary<string, object>;

		// This writes into the loaded list itself; nothing reaches the file until Serialize is
		// called.
		paramDictionary[paramName] = paramValue;
	}

	private float GetJetSkiParameterValue(string upgradeType, string paramName, int jetskiIndex = -1)
	{
		// Check whether player is fetching detail of current jetski.
		if(jetskiIndex == -1)
		{
			jetskiIndex = ControlSystem.SharedInstance().JetskiIndex;
		}

		// Fetch the jetski details dictionary from jetski list.
		Dictionary<string, object> jetskiDetail = m_jetskiList[jetskiIndex] as Dictionary<string, object>;

		// Fetch the parameter dictionary from jetski list.
		Dictionary<string, object> paramDictionary = jetskiDetail[upgradeType] as Dictionary<string, object>;

		// Extract the param value from the parameter dictionary.
		return (float)Convert.ToDecimal(paramDictionary[paramName]);
	}

	private object GetJetSkiParameter(string upgradeType, string paramName, int jetskiIndex = -1)
	{
		// Check whether player is fetching detail of current jetski.
		if(jetskiIndex == -1)
		{
			jetskiIndex = ControlSystem.SharedInstance().JetskiIndex;
		}

		// Fetch the jetski details dictionary from jetski list.
		Dictionary<string, object> jetskiDetail = m_jetskiList[jetskiIndex] as Dictionary<string, object>;

		// Fetch the parameter dictionary from jetski list.
		Dictionary<string, object> paramDictionary = jetskiDetail[upgradeType] as Dictionary<string, object>;

		return paramDictionary[paramName];
	}
	
	private void NotifyAboutUpgrade(UpgradeType type, Dictionary<string, object> info)
	{
		// Listeners are static, so every handler instance raises the same event; the check avoids
		// calling an empty event.
		if(OnUpgrade != null)
		{
			OnUpgrade(type, info);
		}
	}

	private string GetUpgradeStringFromType(UpgradeType type)
	{
		// Unknown types fall through to "Invalid", which then fails the dictionary lookup in the
		// getters.
		string typeString = "Invalid";

		switch(type)
		{
		case UpgradeType.kUpgradeSpeed:
			typeString = "Speed";
			break;

		case UpgradeType.kUpgradeAcceleration:
			typeString = "Acceleration";
			break;

		case UpgradeType.kUpgradeHandling:
			typeString = "Handling";
			break;

		case UpgradeType.kUpgradeHealth:
			typeString = "Health";
			break;

		default :
			Debug.LogWarning("Invalid upgrade type!!");
			break;
		}

		return typeString;
	}
	
	public CS_UpgradeHandler()
	{
	}
	
}
