/*
 * Drives the career data layer through the ControlSystem singleton the way the game does, then
 * checks its numbers and the notifications it raises. Each test calls NewGame, which resets the
 * engine, points the data folder at a fresh temporary directory or a given one, and steps one
 * frame before acting; time then moves on through Engine.Run or Engine.Step. The constructor
 * subscribes to five static events and Dispose removes the handlers, so the recording lists belong
 * to one test, as xUnit builds a new instance for each test. Reusing one data folder across
 * NewGame calls models a restart of the game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The career data layer, driven through ControlSystem as the game joins it.</summary>
public class CoreTests : IDisposable
{
	/// <summary>
	/// Every ControlSystem notification in arrival order, with its info dictionary; Last searches
	/// it from the end.
	/// </summary>
	readonly List<KeyValuePair<ControlSystemNotificationType, Dictionary<string, object>>> m_notes = new List<KeyValuePair<ControlSystemNotificationType, Dictionary<string, object>>>();
	readonly List<int> m_health = new List<int>();
	readonly List<PowerupState> m_nitro = new List<PowerupState>();
	readonly List<string> m_addons = new List<string>();
	readonly List<Dictionary<string, object>> m_checkPoints = new List<Dictionary<string, object>>();

	public CoreTests()
	{
		ControlSystem.OnControlSystemUpdate += OnNote;
		CS_HealthHandler.OnHealthUpdate += OnHealth;
		CS_PowerupHandler.OnPowerup += OnPowerup;
		CS_AddOnHandler.OnAddonUpdate += OnAddon;
		CS_CheckPointHandler.OnCheckPointSystemUpdate += OnCheckPoint;
	}

	public void Dispose()
	{
		ControlSystem.OnControlSystemUpdate -= OnNote;
		CS_HealthHandler.OnHealthUpdate -= OnHealth;
		CS_PowerupHandler.OnPowerup -= OnPowerup;
		CS_AddOnHandler.OnAddonUpdate -= OnAddon;
		CS_CheckPointHandler.OnCheckPointSystemUpdate -= OnCheckPoint;
	}

	void OnNote(ControlSystemNotificationType type, Dictionary<string, object> info) { m_notes.Add(new KeyValuePair<ControlSystemNotificationType, Dictionary<string, object>>(type, info)); }
	void OnHealth(Dictionary<string, object> info) { m_health.Add((int)info["CurrentHealth"]); }
	/// <summary>
	/// Records a state only when it differs from the last one kept, so a stream of kPowerupUpdated
	/// reports while nitro drains or refills collapses to one entry; the expected list in the nitro
	/// test depends on this.
	/// </summary>
	void OnPowerup(PowerupType type, PowerupState state) { if (m_nitro.Count == 0 || m_nitro[m_nitro.Count - 1] != state) m_nitro.Add(state); }
	void OnAddon(AddOn addon, AddOnState state) { m_addons.Add(addon + " " + state); }
	void OnCheckPoint(Dictionary<string, object> info) { m_checkPoints.Add(info); }

	/// <summary>
	/// Gives null when no notification of that type arrived, because FindLast then returns a
	/// default pair; the Assert.Null checks rely on this.
	/// </summary>
	Dictionary<string, object> Last(ControlSystemNotificationType type)
	{
		return m_notes.FindLast(n => n.Key == type).Value;
	}

	/// <summary>
	/// The engine is reset before the data folder is set, and one Step runs a frame on the new
	/// instance before the test acts. Passing an earlier call's folder reads back what that run
	/// saved.
	/// </summary>
	static ControlSystem NewGame(string dataPath = null)
	{
		Engine.Reset();
		Engine.PersistentDataPath = dataPath ?? Directory.CreateTempSubdirectory("core").FullName;
		ControlSystem cs = ControlSystem.SharedInstance();
		Engine.Step();
		return cs;
	}

	/// <summary>
	/// Stands in for something hit during a run, named and tagged alike; these tests use layer 12
	/// for Coin, ChildCoin and Gem, 10 for add-on tags and 9 for damage tags.
	/// </summary>
	static GameObject Thing(int layer, string tag)
	{
		GameObject go = new GameObject(tag);
		go.layer = layer;
		go.tag = tag;
		return go;
	}

	[Fact]
	public void EndlessRunCountsScoreCoinsDistanceAndFoldsIntoLifetimeTotals()
	{
		ControlSystem cs = NewGame();
		cs.OnSessionStart();
		cs.UpdatePlayerDisplacement(100f);
		for (int i = 0; i < 3; i++) cs.OnCollision(Thing(12, "Coin"));
		cs.OnCollision(Thing(12, "ChildCoin"));
		Engine.Run(0.5f);

		Dictionary<string, object> score = Last(ControlSystemNotificationType.kCSNScoreUpdate);
		Assert.Equal(4, (int)score["SessionCoins"]);
		Assert.Equal(100f, (float)score["SessionDistance"]);
		// Score is 0.9 times distance plus coins: 0.9 × (100 + 4) = 93.6, with the ChildCoin
		// counted like the three Coins.
		Assert.Equal(0.9f * 104, (float)score["SessionScore"], 3);
		Assert.Null(Last(ControlSystemNotificationType.kCSNHighScore));

		cs.OnSessionFinished();
		Assert.Equal(94, cs.GetHighestScoreInLifetime());
		Assert.Equal(100, cs.GetLongestRunInLifetime());
		Assert.Equal(4, cs.GetHighestCoinsCollectedInSingleRun());
		Assert.Equal(1, cs.GetTotalGamesPlayed());
		Assert.Equal(4, cs.GetTotalCoinsInLifetime());

		// A second run that beats the best score is announced once; a shorter one keeps the bests.
		cs.ResetAfterSession();
		cs.OnSessionStart();
		cs.UpdatePlayerDisplacement(50f);
		Engine.Run(0.5f);
		Assert.Null(Last(ControlSystemNotificationType.kCSNHighScore));
		cs.UpdatePlayerDisplacement(100f);
		Engine.Run(1f);
		// The second run scores 0.9 × 50 = 45 at first, under the best of 94; after 150 m it is
		// 135 and the new best is announced once, though many ticks pass in Run(1f).
		Assert.Single(m_notes.FindAll(n => n.Key == ControlSystemNotificationType.kCSNHighScore));
		cs.OnSessionFinished();
		Assert.Equal(150, cs.GetLongestRunInLifetime());
		// 250 m is both runs together, 100 + 150; the coin best stays 4 because the second run
		// picked none up.
		Assert.Equal(250, cs.GetTotalDistanceCoveredInLifetime());
		Assert.Equal(4, cs.GetHighestCoinsCollectedInSingleRun());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GemsGoToTheGemWalletAndTheRun()
	{
		ControlSystem cs = NewGame();
		cs.OnSessionStart();
		cs.OnCollision(Thing(12, "Gem"));
		cs.OnCollision(Thing(12, "Gem"));

		Assert.Equal(2, cs.GetTotalGemsInLifetime());
		Assert.Equal(2, (int)Last(ControlSystemNotificationType.kCSNGemsSpent)["TotalGems"]);
		Assert.Equal(2, cs.GetSessionGems());
		cs.OnSessionFinished();
		Assert.Equal(2, cs.GetTotalGemsInLifetime());
	}

	[Fact]
	public void ObstaclesDamageUnlessArmouredAndHealthRestores()
	{
		ControlSystem cs = NewGame();
		cs.OnSessionStart();
		Assert.Equal(60, cs.GetCurrentHealth());

		cs.OnCollision(Thing(9, "MediumDamage"));
		Assert.Equal(30, cs.GetCurrentHealth());
		// The true argument leaves health at 30; without it the same HighDamage takes 30 down to
		// 0.
		cs.OnCollision(Thing(9, "HighDamage"), true);
		Assert.Equal(30, cs.GetCurrentHealth());
		cs.OnCollision(Thing(9, "HighDamage"));
		Assert.Equal(0, cs.GetCurrentHealth());

		cs.RestoreFullHealth();
		// The leading 60 is the full health reported before the first hit.
		Assert.Equal(new List<int> { 60, 30, 0, 60 }, m_health);

		// In checkpoint mode TakeDamage leaves health at the full 60.
		cs.Mode = GameMode.kGameModeCheckPoint;
		cs.TakeDamage("HighDamage");
		Assert.Equal(60, cs.GetCurrentHealth());
	}

	[Fact]
	public void NitroDrainsWhileUsedAndRefillsOverTime()
	{
		ControlSystem cs = NewGame();
		cs.OnSessionStart();
		Assert.Equal(3f, cs.GetCurrentNitroStrength());

		// Full strength is 3; after 1 s of use about one unit is gone, and by 3.5 s in all the
		// nitro has stopped by itself with under 0.2 left.
		cs.UseNitro();
		Assert.True(cs.IsNitroActive());
		Engine.Run(1f);
		Assert.InRange(cs.GetCurrentNitroStrength(), 1.9f, 2.1f);
		Engine.Run(2.5f);
		Assert.False(cs.IsNitroActive());
		float drained = cs.GetCurrentNitroStrength();
		Assert.True(drained < 0.2f);

		// Full in FillTime (20 s): 3 units over 20 s is 0.15 a second.
		Engine.Run(4f);
		// 4 s at 0.15 a second is 0.6; the range allows for frame timing.
		Assert.InRange(cs.GetCurrentNitroStrength() - drained, 0.5f, 0.65f);
		Assert.Equal(new List<PowerupState> { PowerupState.kPowerupUpdated, PowerupState.kPowerupStarted, PowerupState.kPowerupUpdated, PowerupState.kPowerupFinished, PowerupState.kPowerupUpdated }, m_nitro);
	}

	[Fact]
	public void UpgradesCostCoinsAndRaiseLevelAndValue()
	{
		ControlSystem cs = NewGame();
		cs.SetTotalCoins(1000);

		Assert.True(cs.UpgradeTopSpeed(0));
		Assert.True(cs.UpgradeSteerSensitivityMultiplier(0));
		Assert.True(cs.UpgradeNitro(0));
		// The three upgrades took 800 of the 1000 coins.
		Assert.Equal(200, cs.GetTotalCoinsInLifetime());
		Assert.Equal(90f, cs.GetCurrentValueForJetSkiAtIndex(0, UpgradeType.kUpgradeSpeed));
		Assert.Equal(1f, cs.GetCurrentLevelForJetSkiAtIndex(0, UpgradeType.kUpgradeSpeed));
		Assert.Equal(1.25f, cs.GetCurrentValueForJetSkiAtIndex(0, UpgradeType.kUpgradeHandling));
		Assert.Equal(4f, cs.GetNitroFullStrengthForJetSkiAtIndex(0));
		Assert.Equal(1f, cs.GetNitroLevelForJetSkiAtIndex(0));
		Assert.Equal(500, cs.GetNextLevelCostForJetSkiAtIndex(0, UpgradeType.kUpgradeSpeed));

		// 200 coins do not buy a 250-coin level, nor a 600-coin nitro level.
		Assert.False(cs.UpgradeAcceleration(0));
		Assert.False(cs.UpgradeNitro(0));
		// Both refusals raise kCSNInsufficientCoins and take nothing, so acceleration stays at
		// level 0 with value 10.
		Assert.Equal(2, m_notes.FindAll(n => n.Key == ControlSystemNotificationType.kCSNInsufficientCoins).Count);
		Assert.Equal(200, cs.GetTotalCoinsInLifetime());
		Assert.Equal(10f, cs.GetCurrentValueForJetSkiAtIndex(0, UpgradeType.kUpgradeAcceleration));
		Assert.Equal(0f, cs.GetCurrentLevelForJetSkiAtIndex(0, UpgradeType.kUpgradeAcceleration));
		Assert.Equal(4f, cs.GetNitroFullStrengthForJetSkiAtIndex(0));
	}

	[Fact]
	public void AddonPickupsAndNearMissesPayDuringARun()
	{
		ControlSystem cs = NewGame();
		cs.OnSessionStart();
		cs.OnCollision(Thing(10, "MegaCoins"));
		// MegaCoins adds 50 coins at once and reports Started then Consumed.
		Assert.Equal(50, cs.GetSessionCoins());
		Engine.Run(0.5f);

		cs.OnCollision(Thing(10, "ScoreMultiplier"));
		cs.OnCollision(Thing(12, "Coin"));
		// Under ScoreMultiplier one Coin adds 2: 50 to 52.
		Assert.Equal(52, cs.GetSessionCoins());
		Engine.Run(0.5f);
		Assert.Equal(0.9f * 52, (float)Last(ControlSystemNotificationType.kCSNScoreUpdate)["SessionScore"], 3); // the doubled coin counts once
		// Another 10.5 s lets the multiplier run out, so the next Coin adds 1: 52 to 53.
		Engine.Run(10.5f);
		cs.OnCollision(Thing(12, "Coin"));
		Assert.Equal(53, cs.GetSessionCoins());

		cs.OnNearMiss(Thing(9, "LowDamage"));
		// A near miss on a LowDamage obstacle is worth 25 bonus.
		Assert.Equal(25, cs.GetBonusScored());

		cs.OnCollision(Thing(10, "CoinMagnet"));
		// Ending the session finishes the magnet that is still running, the last entry expected.
		cs.OnSessionFinished();
		Assert.Equal(new List<string> { "MegaCoins Started", "MegaCoins Consumed", "ScoreMultiplier Started", "ScoreMultiplier Finished",
			"NearMiss Consumed", "CoinMagnet Started", "CoinMagnet Finished" }, m_addons);
	}

	[Fact]
	public void AddonShopLevelsUpAddonsAndSaveMeIsBoughtWithGemsOrCoins()
	{
		ControlSystem cs = NewGame();
		// With no coins the magnet cannot be bought, and the check itself raises
		// kCSNInsufficientCoins.
		Assert.Equal(5, cs.GetStoreAddonItems().Count);
		Assert.Equal("Magnet lasts {0} sec", cs.GetDescriptionFormat("CoinMagnet"));
		Assert.False(cs.CheckIfAddonCanBeBought("CoinMagnet"));
		Assert.NotNull(Last(ControlSystemNotificationType.kCSNInsufficientCoins));

		cs.SetTotalCoins(2000);
		Assert.True(cs.CheckIfAddonCanBeBought("CoinMagnet"));
		Assert.Equal(2, cs.GetNextLevelBoostForAddon("CoinMagnet"));
		cs.BuyAddon("CoinMagnet");
		Assert.Equal(1, cs.GetAddonCurrentLevel("CoinMagnet"));
		Assert.Equal(1000, cs.GetNextLevelCostForAddon("CoinMagnet"));
		// Level 1 cost 500, taking 2000 to 1500; the next level costs 1000.
		Assert.Equal(1500, cs.GetTotalCoinsInLifetime());

		// The magnet now lasts 12 s instead of 10.
		cs.OnSessionStart();
		cs.OnCollision(Thing(10, "CoinMagnet"));
		Engine.Run(11f);
		Assert.DoesNotContain("CoinMagnet Finished", m_addons);
		Engine.Run(1.5f);
		Assert.Contains("CoinMagnet Finished", m_addons);

		// SaveMe costs 1000 coins: 1500 to 500.
		cs.BuyAddon("SaveMe");
		Assert.Equal(1, cs.GetCountOfAvailableOneTimeUseAddon("SaveMe"));
		Assert.Equal(500, cs.GetTotalCoinsInLifetime());
		cs.UseAddon("SaveMe");
		Assert.Equal(0, cs.GetCountOfAvailableOneTimeUseAddon("SaveMe"));

		cs.SetTotalGems(3);
		// One gem is spent, 3 to 2, yet the count stays 0 and a second SaveMe Consumed appears, so
		// the gem purchase is used at once.
		cs.BuySaveMeUsingGems(true);
		Assert.Equal(2, cs.GetTotalGemsInLifetime());
		Assert.Equal(0, cs.GetCountOfAvailableOneTimeUseAddon("SaveMe"));
		Assert.Equal(2, m_addons.FindAll(a => a == "SaveMe Consumed").Count);
	}

	[Fact]
	public void StoreChecksLevelThenCoinsAndPacksCreditTheWallets()
	{
		ControlSystem cs = NewGame();
		// Level is checked before coins: at the starting level the refusal raises
		// kCSNInsufficientLevel and no kCSNInsufficientCoins.
		Assert.False(cs.BuyStoreItem(eStoreItemType.eStoreItemTypeJetskis, 1));
		Assert.Equal("Will be unlocked after level 2", Last(ControlSystemNotificationType.kCSNInsufficientLevel)["ErrorDescription"]);
		Assert.Null(Last(ControlSystemNotificationType.kCSNInsufficientCoins));

		cs.CurrentLevelNumber = 2;
		Assert.False(cs.BuyStoreItem(eStoreItemType.eStoreItemTypeJetskis, 1));
		Assert.NotNull(Last(ControlSystemNotificationType.kCSNInsufficientCoins));

		// coinpack2 credits 3000; jetski 1 then costs 2500, leaving 500.
		cs.UpdateWhenCoinPackIsPurchased("coinpack2");
		Assert.Equal(3000, (int)Last(ControlSystemNotificationType.kCSNCoinSpent)["TotalCoins"]);
		Assert.True(cs.BuyStoreItem(eStoreItemType.eStoreItemTypeJetskis, 1));
		Assert.True(cs.GetIsPurchasedForStoreItem(eStoreItemType.eStoreItemTypeJetskis, 1));
		Assert.Equal(500, cs.GetTotalCoinsInLifetime());

		// gempack1 credits 5 gems and reports the new total.
		cs.UpdateWhenGemsPackIsPurchased("gempack1");
		Assert.Equal(5, cs.GetTotalGemsInLifetime());
		Assert.Equal(5, (int)Last(ControlSystemNotificationType.kCSNGemsSpent)["TotalGems"]);
	}

	[Fact]
	public void ObjectivesAdvanceFinishAndLevelUp()
	{
		ControlSystem cs = NewGame();
		// Reads the id of the objective in slot i of the current list.
		Func<int, int> id = i => (int)((Dictionary<string, object>)cs.GetCurrentObjectives()[i])["id"];
		Assert.Equal(new[] { 0, 1, 2 }, new[] { id(0), id(1), id(2) });

		// Cover 500 m, collect 50 coins, jump 10 times.
		cs.OnSessionStart();
		// 499 m stays short of the 500 m target; one more metre finishes it and earns the first
		// star.
		cs.UpdatePlayerDisplacement(499f);
		Engine.Run(0.5f);
		Assert.Null(Last(ControlSystemNotificationType.kCSNObjectiveFinished));
		cs.UpdatePlayerDisplacement(1f);
		Engine.Run(0.5f);
		Assert.Equal("Cover {0} m", Last(ControlSystemNotificationType.kCSNObjectiveFinished)["title"]);
		Assert.Equal(1, cs.GetTotalStars());

		for (int i = 0; i < 50; i++) cs.OnCollision(Thing(12, "Coin"));
		// Each call adds one Jump; ten of them finish the third objective.
		for (int i = 0; i < 10; i++) cs.CheckObjectiveWithIntTarget(ActionType.kActionTypePerform, "Jump", 1, -1);
		Engine.Run(0.5f);
		Assert.Equal(3, cs.GetTotalStars());
		Assert.True(cs.HasFinishedAllCurrentObjectives());
		Assert.True(cs.HasFinishedAnyObjectiveInThisSession());

		// With all three finished, ending the session and calling UpdateObjectives raises the
		// level to 2, replaces objectives 0 to 2 with 3 to 5 and sets the level-up multiplier to
		// 1.1.
		cs.OnSessionFinished();
		cs.UpdateObjectives();
		Assert.Equal(2, cs.GetCurrentLevel());
		Assert.Equal(2, (int)Last(ControlSystemNotificationType.kCSNLevelup)["CurrentLevel"]);
		Assert.Equal(new[] { 3, 4, 5 }, new[] { id(0), id(1), id(2) });
		Assert.Equal(3, cs.GetCompletedObjectives().Count);
		Assert.Equal(1.1f, cs.GetCurrentLevelUpMultiplier());

		// Skipping slot 1 replaces objective 4 in place with the next unused id, 6.
		cs.UpdateObjectiveListOnSkip(1);
		Assert.Equal(new[] { 3, 6, 5 }, new[] { id(0), id(1), id(2) });

		// Not all finished: no level up. Checkpoint runs count for no objective.
		cs.UpdateObjectives();
		Assert.Equal(2, cs.GetCurrentLevel());
		// The same Nitro report finishes nothing in checkpoint mode and one objective in endless
		// mode.
		cs.Mode = GameMode.kGameModeCheckPoint;
		cs.CheckObjectiveWithIntTarget(ActionType.kActionTypeUsePowerup, "Nitro", 5, -1);
		Assert.Equal(0, cs.CurrentNoOfFinishedObjectives());
		cs.Mode = GameMode.kGameModeEndless;
		cs.CheckObjectiveWithIntTarget(ActionType.kActionTypeUsePowerup, "Nitro", 5, -1);
		Assert.Equal(1, cs.CurrentNoOfFinishedObjectives());
	}

	[Fact]
	public void CheckpointFailsOnTheTickAfterItsTimeRunsOut()
	{
		ControlSystem cs = NewGame();
		cs.Mode = GameMode.kGameModeCheckPoint;
		cs.SetCheckPointLevel(1);
		Assert.Equal(0, cs.GetCheckPointLevel());
		// Cleared so the closing Assert.Empty covers only what happens from here on.
		Engine.Errors.Clear();

		// One scheduler tick (0.25 s of checkpoint time) a frame; 60 s is still in time on track 1.
		cs.OnSessionStart();
		cs.UpdatePlayerDisplacement(450f);
		while (cs.GetCurrentCheckpointStatus() == (int)CheckPointState.kCheckPointInProgress) Engine.Step(0.25f);
		Assert.Equal((int)CheckPointState.kCheckPointFail, cs.GetCurrentCheckpointStatus());
		Assert.Equal(CheckPointState.kCheckPointFail, (CheckPointState)m_checkPoints[m_checkPoints.Count - 1]["CheckPointState"]);
		// 240 ticks reach 60 s, still in time; the 241st reaches 60.25 s and fails the checkpoint,
		// which unlocks no level.
		Assert.Equal(60.25f, cs.GetCurrentCheckPointTime());
		Assert.Equal(0, cs.GetUnlockedLevel());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ProgressIsSavedOnPauseAndQuitAndLoadedAfterARestart()
	{
		// One folder serves three launches, so each NewGame reads what the launch before it saved.
		string data = Directory.CreateTempSubdirectory("core").FullName;
		ControlSystem cs = NewGame(data);
		cs.SetTotalCoins(5000);
		cs.UpgradeTopSpeed(2);
		cs.OnSessionStart();
		cs.UpdatePlayerDisplacement(120.25f);
		cs.OnCollision(Thing(12, "Gem"));
		Engine.Run(0.5f);
		cs.OnSessionFinished();
		// Pausing is the save point checked by the next launch.
		Engine.Pause(true);

		cs = NewGame(data);
		// 5000 less the 750 upgrade on jetski 2 leaves 4250; the 120.25 m run is kept as a best of
		// 120 but as 120.25 of progress on the cover objective.
		Assert.Equal(4250, cs.GetTotalCoinsInLifetime());
		Assert.Equal(1, cs.GetTotalGemsInLifetime());
		Assert.Equal(1, cs.GetTotalGamesPlayed());
		Assert.Equal(120, cs.GetLongestRunInLifetime());
		Assert.Equal(110f, cs.GetCurrentValueForJetSkiAtIndex(2, UpgradeType.kUpgradeSpeed));
		Dictionary<string, object> cover = (Dictionary<string, object>)cs.GetCurrentObjectives()[0];
		Assert.Equal(120.25f, (float)cover["inProgressTargetData"]);

		cs.CurrentLevelNumber = 2;
		cs.BuyStoreItem(eStoreItemType.eStoreItemTypeJetskis, 1);
		cs.JetskiIndex = 1;
		cs.SteerSensitivity = 1.5f;
		cs.BuyAddon("SaveMe");
		// Quit is the second save point; HasFetchedChallengeData then reads 0 rather than the
		// default 1, so quitting stored that key as 0.
		Application.Quit();
		Assert.Equal(0, PlayerPrefs.GetInt("HasFetchedChallengeData", 1));

		cs = NewGame(data);
		Assert.True(cs.GetIsPurchasedForStoreItem(eStoreItemType.eStoreItemTypeJetskis, 1));
		Assert.Equal(new[] { 1f, 1.5f }, new[] { cs.JetskiIndex, cs.SteerSensitivity }); // kept in PlayerPrefs
		// A bought jetski still reports its price of 2500.
		Assert.Equal(2500, cs.GetCostOfItem(eStoreItemType.eStoreItemTypeJetskis, 1));
		Assert.Equal(1, cs.GetCountOfAvailableOneTimeUseAddon("SaveMe"));
		Assert.Equal(2, cs.GetCurrentLevel());
		// 4250 less 2500 for the jetski and 1000 for SaveMe leaves 750; level 2, set before Quit,
		// came back as well.
		Assert.Equal(750, cs.GetTotalCoinsInLifetime());
		// The level-2 objectives start unfinished after the restart.
		Assert.False(cs.HasFinishedAllCurrentObjectives());
		Assert.Empty(Engine.Errors);
	}
}
