using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Add-ons picked up on the track or bought in the store, loaded from AddOnList.txt. Each entry holds
/// "name" (an AddOn name), "type" (AddOnType), "Value" (seconds for a timed add-on, coins for
/// MegaCoins, bonus score for NearMiss), "CurrentLevel" and "Levels" ({Cost, BoostBy} per level).
/// One-time-use add-ons (SaveMe) hold a "Count" of owned items instead of levelling up.
/// </summary>
public class CS_AddOnHandler : CS_ComponentBaseClass
{
	#region private members
	Dictionary<string, object> m_addonScheme;
	List<object> m_addonList;
	// Timed add-ons running now, with the time each one ends.
	Dictionary<AddOn, float> m_runningAddons = new Dictionary<AddOn, float> ();
	#endregion

	#region public delegate
	public delegate void AddonNotification(AddOn addon, AddOnState state);
	public static event AddonNotification OnAddonUpdate;
	#endregion

	#region methods
	public static string GetStringForAddonEnum(AddOn addon)
	{
		return addon.ToString ();
	}

	/// <summary>
	/// Unknown names, e.g. a layer-10 tag that names no add-on, give AddOn.Invalid.
	/// </summary>
	public static AddOn GetAddonEnumForString(string addonName)
	{
		if (Enum.IsDefined (typeof(AddOn), addonName))
			return (AddOn)Enum.Parse (typeof(AddOn), addonName);
		return AddOn.Invalid;
	}

	public void Init(string rootPath)
	{
		FilePath = rootPath + "AddOnList.txt";
		Load (FilePath, ref m_addonScheme, false);
		m_addonList = m_addonScheme ["AddOns"] as List<object>;
	}

	public override void Serialize()
	{
		Store (FilePath, m_addonScheme, false);
	}

	/// <summary>
	/// Stops the timed add-ons still running, so the score multiplier and magnet end with the run.
	/// </summary>
	public override void OnSessionFinished()
	{
		StopAllCoroutines ();
		List<AddOn> running = new List<AddOn> (m_runningAddons.Keys);
		m_runningAddons.Clear ();
		foreach (AddOn addon in running)
			NotifyAddonUpdate (addon, AddOnState.Finished);
	}

	/// <summary>
	/// A hit on a prop ends no add-on; the near miss it spoils is cancelled by CJS_NearMissDetector.
	/// </summary>
	public void OnCollidingWithProps()
	{
	}

	public AddOnType GetTypeOfAddon(string addonName)
	{
		return (AddOnType)(int)Convert.ToDecimal (GetAddon (addonName) ["type"]);
	}

	public void UseConsumableAddon(AddOn addon)
	{
		string addonName = GetStringForAddonEnum (addon);
		int value = Mathf.RoundToInt (GetAddonValue (addonName));

		switch (addon)
		{
		case AddOn.MegaCoins:
			ControlSystem.SharedInstance ().UpdateSessionCoins (value);
			NotifyAddonUpdate (addon, AddOnState.Started);
			break;

		case AddOn.NearMiss:
			ControlSystem.SharedInstance ().AddBonusScore (value);
			break;

		case AddOn.SaveMe:
			Dictionary<string, object> saveMe = GetAddon (addonName);
			saveMe ["Count"] = Mathf.Max (0, GetOneTimeUseAddonItemAvailableCount (addonName) - 1);
			break;
		}
		NotifyAddonUpdate (addon, AddOnState.Consumed);
	}

	/// <summary>
	/// Timed add-ons run for their Value in seconds; a second pick-up while one runs starts its time
	/// again.
	/// </summary>
	public void UseOtherPowerups(string addonName)
	{
		AddOn addon = GetAddonEnumForString (addonName);
		bool isRunning = m_runningAddons.ContainsKey (addon);
		m_runningAddons [addon] = Time.time + GetAddonValue (addonName);
		if (!isRunning)
			StartCoroutine (RunAddon (addon));
	}

	public int GetOneTimeUseAddonItemAvailableCount(string addonName)
	{
		object count;
		if (GetAddon (addonName).TryGetValue ("Count", out count))
			return (int)Convert.ToDecimal (count);
		return 0;
	}

	/// <summary>
	/// The add-ons the power-up store offers (those marked "InStore").
	/// </summary>
	public List<object> GetStoreAddonItems()
	{
		return m_addonList.FindAll (item => (bool)((Dictionary<string, object>)item) ["InStore"]);
	}

	/// <summary>
	/// A format string for the store, e.g. "Magnet lasts {0} sec".
	/// </summary>
	public string GetDescriptionFormat(string addonName)
	{
		return GetAddon (addonName) ["Description"] as string;
	}

	public int GetAddonCurrentLevel(string addonName)
	{
		return (int)Convert.ToDecimal (GetAddon (addonName) ["CurrentLevel"]);
	}

	/// <summary>
	/// Past the last level the last level's cost is returned, as for the jet-ski upgrades.
	/// </summary>
	public int GetNextAddonLevelCoinValue(string addonName)
	{
		return (int)Convert.ToDecimal (GetNextLevel (addonName) ["Cost"]);
	}

	public int GetNextLevelAddonBoostValue(string addonName)
	{
		return (int)Convert.ToDecimal (GetNextLevel (addonName) ["BoostBy"]);
	}

	/// <summary>
	/// Buying a one-time-use add-on adds one to its count; any other add-on goes up a level and its
	/// Value grows by that level's BoostBy. Coins are the caller's business.
	/// </summary>
	public void BuyAddon(string addonName, bool useIt)
	{
		Dictionary<string, object> addon = GetAddon (addonName);
		if (addon.ContainsKey ("Count"))
		{
			addon ["Count"] = GetOneTimeUseAddonItemAvailableCount (addonName) + 1;
		}
		else if (GetAddonCurrentLevel (addonName) < (addon ["Levels"] as List<object>).Count)
		{
			addon ["Value"] = GetAddonValue (addonName) + (float)Convert.ToDecimal (GetNextLevel (addonName) ["BoostBy"]);
			addon ["CurrentLevel"] = GetAddonCurrentLevel (addonName) + 1;
		}

		if (useIt)
			ControlSystem.SharedInstance ().UseAddon (addonName);
	}
	#endregion

	#region private methods
	private IEnumerator RunAddon(AddOn addon)
	{
		NotifyAddonUpdate (addon, AddOnState.Started);
		while (Time.time < m_runningAddons [addon])
			yield return null;

		m_runningAddons.Remove (addon);
		NotifyAddonUpdate (addon, AddOnState.Finished);
	}

	private Dictionary<string, object> GetAddon(string addonName)
	{
		return m_addonList.Find (item => (string)((Dictionary<string, object>)item) ["name"] == addonName) as Dictionary<string, object>;
	}

	private float GetAddonValue(string addonName)
	{
		return (float)Convert.ToDecimal (GetAddon (addonName) ["Value"]);
	}

	private Dictionary<string, object> GetNextLevel(string addonName)
	{
		List<object> levels = GetAddon (addonName) ["Levels"] as List<object>;
		int level = Mathf.Min (GetAddonCurrentLevel (addonName), levels.Count - 1);
		return levels [level] as Dictionary<string, object>;
	}

	private void NotifyAddonUpdate(AddOn addon, AddOnState state)
	{
		if (OnAddonUpdate != null)
			OnAddonUpdate (addon, state);
	}
	#endregion
}
