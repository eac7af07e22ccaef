using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Career objectives, loaded from Objectives.txt. Three objectives are current at a time, drawn in
/// order from "AllObjectives" and, once those are used up, in turn from "RepeatableObjectives".
/// Each objective counts one action on one subject, e.g. "Run"/"Distance" or "UsePowerup"/"Nitro",
/// towards its numericTarget scaled by the level multiplier. "singleRun" objectives start from zero
/// each run; "noCollision" ones start from zero on every damaging hit.
/// </summary>
public class CS_ObjectivesHandler : CS_ComponentBaseClass
{
	#region private members
	const int kCurrentObjectivesCount = 3;

	Dictionary<string, object> m_objectivesScheme;
	List<object> m_finishedInSession = new List<object> ();
	bool m_isSessionRunning = false;
	bool m_isCoinMagnetOn = false;
	#endregion

	#region public delegates & properties
	public delegate void ObjectiveNotification(Dictionary<string, object> userInfo);
	public static event ObjectiveNotification OnFinishingObjective;

	/// <summary>
	/// Set on a damaging hit; the "noCollision" objectives restart and the flag is cleared.
	/// </summary>
	public bool m_nonOneShotCollisionResetCondition;

	public List<object> AllObjectivesList { get { return m_objectivesScheme ["AllObjectives"] as List<object>; } }
	public List<object> CurrentObjectivesList { get { return m_objectivesScheme ["CurrentObjectives"] as List<object>; } }
	public List<object> RepeatableObjectivesList { get { return m_objectivesScheme ["RepeatableObjectives"] as List<object>; } }
	/// <summary>
	/// The objectives finished in the last (or current) run.
	/// </summary>
	public List<object> FinishedObjectivesList { get { return m_finishedInSession; } }
	#endregion

	#region methods
	public static string GetStringForActionType(ActionType actionType)
	{
		// kActionTypeUsePowerup gives "UsePowerup".
		return actionType.ToString ().Substring ("kActionType".Length);
	}

	public void Init(string rootPath)
	{
		FilePath = rootPath + "Objectives.txt";
		Load (FilePath, ref m_objectivesScheme, false);
	}

	public override void Serialize()
	{
		Store (FilePath, m_objectivesScheme, false);
	}

	/// <summary>
	/// Draws the first objectives when none are current yet; saved ones are kept. The level needs no
	/// other handling: targets follow it through the level multiplier.
	/// </summary>
	public void LoadNewObjectives(int level)
	{
		if (CurrentObjectivesList.Count == 0)
			AddNextObjectives (-1);
	}

	public override void OnSessionStart()
	{
		m_isSessionRunning = true;
		m_nonOneShotCollisionResetCondition = false;
		m_finishedInSession.Clear ();

		foreach (Dictionary<string, object> objective in CurrentObjectivesList)
		{
			if (IsSet (objective, "singleRun") || IsSet (objective, "noCollision"))
				ResetProgress (objective);
		}
	}

	public override void OnSessionFinished()
	{
		CheckIfObjectiveIsCompleted<int, float> ("Play", "Game", 1, -1);
		m_isSessionRunning = false;
	}

	/// <summary>
	/// After a run: the level goes up (with the next objectives) when all current objectives are
	/// finished, and the multiplier follows the level.
	/// </summary>
	public void UpdateObjectives()
	{
		ControlSystem controlSystem = ControlSystem.SharedInstance ();
		controlSystem.UpdateLevel ();
		controlSystem.UpdateLevelMultiplier (controlSystem.GetCurrentLevel ());
	}

	/// <summary>
	/// Finished objectives leave the current list for the completed one, then count new objectives
	/// are drawn; -1 fills the list up to three.
	/// </summary>
	public void AddNextObjectives(int count)
	{
		List<object> current = CurrentObjectivesList;
		for (int index = current.Count - 1; index >= 0; index--)
		{
			if (IsFinished (current [index]))
			{
				GetCompletedObjectives ().Add (current [index]);
				current.RemoveAt (index);
			}
		}

		if (count < 0)
			count = kCurrentObjectivesCount - current.Count;
		for (int index = 0; index < count; index++)
			current.Add (DrawNextObjective ());
	}

	/// <summary>
	/// A skipped objective is replaced by the next one drawn.
	/// </summary>
	public void UpdateObjectiveListOnSkip(int index)
	{
		if (index >= 0 && index < CurrentObjectivesList.Count)
			CurrentObjectivesList [index] = DrawNextObjective ();
	}

	public List<object> GetCompletedObjectives()
	{
		return m_objectivesScheme ["CompletedObjectives"] as List<object>;
	}

	public bool HasFinishedAllCurrentObjectives()
	{
		return CurrentNoOfFinishedObjectives () == CurrentObjectivesList.Count;
	}

	public int CurrentNoOfFinishedObjectives()
	{
		return CurrentObjectivesList.FindAll (IsFinished).Count;
	}

	public bool HasFinishedAnyObjectiveInThisSession()
	{
		return m_finishedInSession.Count > 0;
	}

	public bool CheckIfActionExistsInCurrentObjectiveList(string action)
	{
		return CurrentObjectivesList.Exists (objective => (string)((Dictionary<string, object>)objective) ["action"] == action);
	}

	/// <summary>
	/// Adds the amount to every unfinished current objective on this action and subject; one that
	/// reaches its target is finished, earns its stars and is announced. No objective has a time
	/// limit, so the time value is not used.
	/// </summary>
	public void CheckIfObjectiveIsCompleted<TNum, TTime>(string action, string subject, TNum numericValueToAdd, TTime timeValueToAdd)
	{
		foreach (Dictionary<string, object> objective in CurrentObjectivesList)
		{
			if (IsFinished (objective) || (string)objective ["action"] != action || (string)objective ["subject"] != subject)
				continue;

			float progress = (float)Convert.ToDecimal (objective ["inProgressTargetData"]) + Convert.ToSingle (numericValueToAdd);
			objective ["inProgressTargetData"] = progress;
			objective ["curState"] = (int)ObjectiveState.kObjectiveStateInProgress;

			if (progress >= GetTarget (objective))
			{
				objective ["curState"] = (int)ObjectiveState.kObjectiveStateFinished;
				m_finishedInSession.Add (objective);
				if (OnFinishingObjective != null)
					OnFinishingObjective (objective);
			}
		}
	}
	#endregion

	#region private methods
	void OnEnable()
	{
		CS_ScoreHandler.OnScoreSystemUpdate += OnScoreUpdate;
		CS_AddOnHandler.OnAddonUpdate += OnAddonUpdate;
	}

	void OnDisable()
	{
		CS_ScoreHandler.OnScoreSystemUpdate -= OnScoreUpdate;
		CS_AddOnHandler.OnAddonUpdate -= OnAddonUpdate;
	}

	/// <summary>
	/// Nobody reports distance, coins or score as actions: they are taken from each score tick of a
	/// career run, coins under the magnet also as "MagnetCoins".
	/// </summary>
	private void OnScoreUpdate(ScoreUpdateType type, Dictionary<string, object> userInfo)
	{
		if (!m_isSessionRunning || type != ScoreUpdateType.kScoreUpdateTypeNormal)
			return;

		if (m_nonOneShotCollisionResetCondition)
		{
			m_nonOneShotCollisionResetCondition = false;
			foreach (Dictionary<string, object> objective in CurrentObjectivesList)
			{
				if (IsSet (objective, "noCollision") && !IsFinished (objective))
					ResetProgress (objective);
			}
		}

		int coins = (int)userInfo ["SessionCoinsLastFrame"];
		CheckIfObjectiveIsCompleted<float, float> ("Run", "Distance", (float)userInfo ["SessionDistanceLastFrame"], -1);
		CheckIfObjectiveIsCompleted<float, float> ("Get", "Score", (float)userInfo ["SessionScoreLastFrame"], -1);
		CheckIfObjectiveIsCompleted<int, float> ("Get", "Coins", coins, -1);
		if (m_isCoinMagnetOn)
			CheckIfObjectiveIsCompleted<int, float> ("Get", "MagnetCoins", coins, -1);
	}

	private void OnAddonUpdate(AddOn addon, AddOnState state)
	{
		if (addon == AddOn.CoinMagnet)
			m_isCoinMagnetOn = (state == AddOnState.Started);
	}

	/// <summary>
	/// The target as the player sees it on the objective cells: numericTarget times the level
	/// multiplier, to the nearest multiple of 5 (e.g. 40 x 1.3 = 52 gives 50).
	/// </summary>
	private int GetTarget(Dictionary<string, object> objective)
	{
		float target = (int)objective ["numericTarget"] * ControlSystem.SharedInstance ().GetCurrentLevelUpMultiplier ();
		return Utility.ClosestMultiple<int> (Convert.ToInt32 (target), 5);
	}

	private Dictionary<string, object> DrawNextObjective()
	{
		int next = (int)Convert.ToDecimal (m_objectivesScheme ["NextObjective"]);
		m_objectivesScheme ["NextObjective"] = next + 1;

		List<object> source = AllObjectivesList;
		if (next >= source.Count)
		{
			next = (next - source.Count) % RepeatableObjectivesList.Count;
			source = RepeatableObjectivesList;
		}

		Dictionary<string, object> objective = new Dictionary<string, object> (source [next] as Dictionary<string, object>);
		objective ["curState"] = (int)ObjectiveState.kObjectiveStateYetToStart;
		ResetProgress (objective);
		return objective;
	}

	private void ResetProgress(Dictionary<string, object> objective)
	{
		objective ["inProgressTargetData"] = 0.0f;
	}

	private static bool IsFinished(object objective)
	{
		return (int)((Dictionary<string, object>)objective) ["curState"] == (int)ObjectiveState.kObjectiveStateFinished;
	}

	private static bool IsSet(Dictionary<string, object> objective, string key)
	{
		return objective.ContainsKey (key) && (bool)objective [key];
	}
	#endregion
}
