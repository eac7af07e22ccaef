using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Scales the objective targets by the player's level: LevelUpMultiplier.txt lists one multiplier per
/// level, starting at level 1; levels past the end keep the last one. Read-only data.
/// </summary>
public class CS_LeveUpMultiplierHandler : CS_ComponentBaseClass
{
	#region private members
	List<object> m_multipliers;
	float m_currentMultiplier = 1.0f;
	#endregion

	#region methods
	/// <summary>
	/// Init with the root path and the current level; the level is passed in because ControlSystem is
	/// still being set up when this runs.
	/// </summary>
	public void Init(string rootPath, int currentLevel)
	{
		Dictionary<string, object> scheme = null;
		FilePath = rootPath + "LevelUpMultiplier.txt";
		Load (FilePath, ref scheme, false);
		m_multipliers = scheme ["Multipliers"] as List<object>;

		UpdateMultiplierForLevel (currentLevel);
	}

	public float GetCurrentLevelUpMultiplier()
	{
		return m_currentMultiplier;
	}

	/// <summary>
	/// Example: level 3 reads the third entry, level 99 the last one.
	/// </summary>
	public void UpdateMultiplierForLevel(int level)
	{
		int index = Mathf.Clamp (level - 1, 0, m_multipliers.Count - 1);
		m_currentMultiplier = (float)Convert.ToDecimal (m_multipliers [index]);
	}
	#endregion
}
