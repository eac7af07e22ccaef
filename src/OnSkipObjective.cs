using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The skip button of an objective cell: the objective is skipped for the coins the cell shows, or
/// the player is told that coins fall short.
/// </summary>
public class OnSkipObjective : MonoBehaviour
{
	public int m_objectiveIndex;

	void OnClick()
	{
		AudioManager.SharedInstance.PlaySFX("Button");
		ControlSystem sys = ControlSystem.SharedInstance();
		Dictionary<string, object> objective = (Dictionary<string, object>)sys.GetCurrentObjectives()[m_objectiveIndex];

		// The same cost as ObjectiveCell shows: the complexity's base for the level and once more.
		int complexity = (int)objective["complexity"];
		int baseCoinCost = complexity == (int)ObjectiveComplexity.kObjectiveComplexitySimple ? 100 :
			complexity == (int)ObjectiveComplexity.kObjectiveComplexityMedium ? 250 :
			complexity == (int)ObjectiveComplexity.kObjectiveComplexityComplex ? 500 : 0;
		int cost = baseCoinCost + sys.CurrentLevelNumber * baseCoinCost;

		if(sys.GetTotalCoinsInLifetime() >= cost)
		{
			sys.SetTotalCoins(sys.GetTotalCoinsInLifetime() - cost);
			sys.UpdateObjectiveListOnSkip(m_objectiveIndex);
			HudObjectivesGetStats.I.Reset();
		}
		else
		{
			sys.NotifyInsufficientCoin();
		}
	}
}
