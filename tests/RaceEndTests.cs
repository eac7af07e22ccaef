using System;
using System.Collections.Generic;
using UIConstants;
using UnityEngine;
using Xunit;

/// <summary>The race's end and its dangers, from the "ChunkTestBed" scene as the example builds it.</summary>
public class RaceEndTests
{
	static ControlSystem Cs { get { return ControlSystem.SharedInstance(); } }
	static GameResultMenuHandler Menu { get { return UnityEngine.Object.FindObjectOfType<GameResultMenuHandler>(); } }
	static Vector3 SkiAt { get { return JetSki.instance.Trans.position; } set { JetSki.instance.Trans.position = value; } }
	static CHeli Heli { get { return GameObject.Find("World").transform.Find("Helicopter").GetComponent<CHeli>(); } }

	/// <summary>Taps the button of that name on a screen, then lets half a second pass.</summary>
	static void Tap(GameObject screen, string button)
	{
		screen.transform.Find(button).gameObject.SendMessage("OnClick");
		RaceScene.Run(0.5f);
	}

	static void HitUntilDead()
	{
		while (!JetSki.instance.IsPlayerDead())
			RaceTests.Ski.SendMessage("OnCollisionEnter", new Collision(RaceTests.Thing("HighDamage", 9).gameObject));
	}

	static Dictionary<string, object> Objective(int slot) { return (Dictionary<string, object>)Cs.GetCurrentObjectives()[slot]; }
	static float Progress(int slot) { return Convert.ToSingle(Objective(slot)["inProgressTargetData"]); }

	/// <summary>Skips the objective in that slot until one of that action comes.</summary>
	static void Draw(int slot, string action)
	{
		while ((string)Objective(slot)["action"] != action) Cs.UpdateObjectiveListOnSkip(slot);
	}

	[Fact]
	public void DeathOffersSaveMeWhichRevivesWithAnAddOnOrAGemElseOpensTheBuyGemsPrompt()
	{
		RaceTests.Race(GameMode.kGameModeEndless);
		GameResultMenuHandler menu = Menu;
		Draw(0, "Die");
		Cs.SetTotalCoins(1000);
		Cs.BuyAddon("SaveMe");
		RaceScene.Run(5f);
		int full = Cs.GetCurrentHealth();

		HitUntilDead();
		RaceScene.Run(1.5f);
		Assert.True(menu.saveMeMenuGO.activeSelf);
		Assert.True(GameController.SharedInstance().IsGamePaused);
		Assert.InRange(menu.saveMeTimerBar.GetComponent<UISprite>().width, 40, 60); // half a second of two left
		Tap(menu.saveMeMenuGO, "SaveMe");
		Assert.False(menu.saveMeMenuGO.activeSelf);
		Assert.False(JetSki.instance.IsPlayerDead());
		Assert.True(JetSki.instance.IsBlinking());
		Assert.Equal(full, Cs.GetCurrentHealth());
		Assert.Equal(0, Cs.GetCountOfAvailableOneTimeUseAddon("SaveMe"));
		float z = SkiAt.z;
		RaceScene.Run(1f);
		Assert.True(SkiAt.z > z + 5f);

		// With a gem: saved with it.
		Cs.SetTotalGems(1);
		HitUntilDead();
		RaceScene.Run(0.5f);
		Assert.True(menu.saveMeMenuGO.activeSelf);
		Assert.Equal("1", menu.saveMeMenuGO.GetComponent<SavemeGetStats>().uilbl_gemsCount.text);
		Tap(menu.saveMeMenuGO, "SaveMe");
		Assert.False(JetSki.instance.IsPlayerDead());
		Assert.Equal(0, Cs.GetTotalGemsInLifetime());

		// With neither, the prompt to buy gems; declining ends the run.
		HitUntilDead();
		Tap(menu.saveMeMenuGO, "SaveMe");
		Assert.True(menu.buyGemsMenuGO.activeSelf);
		Assert.True(JetSki.instance.IsPlayerDead());
		Assert.Equal(0f, Progress(0));
		Tap(menu.buyGemsMenuGO, "DeclinBuyGems");
		Assert.Equal(0.25f, Time.timeScale);
		Assert.False(Cs.enabled);
		Assert.Equal(1f, Progress(0));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AfterTheRunComeTheObjectivesTheSensitivityQuestionOnceAndTheResultWhichRestartsOrOpensTheLeaderboards()
	{
		RaceTests.Race(GameMode.kGameModeEndless, gamesPlayed: 3);
		UIScene.Register();
		GameResultMenuHandler menu = Menu;
		ObjectiveCompletePanel summary = UnityEngine.Object.FindObjectOfType<InGameUIController>().m_completePanelRef;
		RaceScene.Run(8f);

		// The offer runs out: slow motion, the run over (a coin the ski drifts onto counts no more), then the summary of the objectives.
		HitUntilDead();
		RaceScene.Run(2.2f);
		Assert.False(menu.saveMeMenuGO.activeSelf);
		Assert.Equal(0.25f, Time.timeScale);
		RaceTests.Ski.SendMessage("OnTriggerEnter", RaceTests.Find<CTrackElement>(e => e.tag == "Coin").collider);
		RaceScene.Run(2f);
		Assert.True(summary.gameObject.activeSelf);
		ObjectiveCompleteCell cell = summary.m_objectiveCompleteCells[0];
		Assert.Equal("cover 500 m", cell.m_label.text);
		Assert.Equal((500 - Mathf.RoundToInt(Progress(0))) + " to go", cell.m_remainingLabel.text);
		Assert.False(cell.m_checkmark.enabled);

		// The fourth game asks about the steering's sensitivity, then the result shows the run's figures, its coins those the wallet got.
		Tap(summary.gameObject, "OK");
		Assert.True(menu.sensivityControlScreenGO.activeSelf);
		menu.sensitivitynoGO.SendMessage("OnClick");
		RaceScene.Run(1f);
		GameResultGetStats result = menu.gameResultMenuGO.GetComponent<GameResultGetStats>();
		Assert.True(result.gameObject.activeSelf);
		Assert.Equal(new[] { Cs.GetSessionScore().ToString(), Cs.GetTotalCoinsInLifetime().ToString(), Cs.GetSessionDistanceCovered().ToString() },
			new[] { result.uilbl_Score.text, result.uilbl_Coins.text, result.uilbl_Distance.text });
		Assert.True(Cs.GetSessionDistanceCovered() > 50);

		// Restart: a new race behind a new countdown, with a fresh session.
		Tap(menu.gameResultMenuGO, "Restart");
		Assert.False(menu.gameResultMenuGO.activeSelf);
		Assert.Equal(2f, SkiAt.z, 1);
		Assert.True(UnityEngine.Object.FindObjectOfType<CommonScreenHandler>().countdownScreen.GetComponentInChildren<UILabel>().gameObject.activeSelf);
		Assert.Equal(0, Cs.GetSessionScore());
		Assert.True(Cs.enabled);
		Assert.Equal(60, Cs.GetCurrentHealth());

		// Asked once: the next run's end goes straight to the result; its Leaderboard button opens the menu's leaderboards.
		RaceScene.Run(5f);
		HitUntilDead();
		RaceScene.Run(4.2f);
		Tap(summary.gameObject, "OK");
		Assert.False(menu.sensivityControlScreenGO.activeSelf);
		Assert.True(menu.gameResultMenuGO.activeSelf);
		Tap(menu.gameResultMenuGO, "Leaderboard");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<LeaderBoardFriends>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AllObjectivesDoneBringTheLevelUpAndTheNextObjectivesThenUpgradeOpensTheMenu()
	{
		RaceTests.Race(GameMode.kGameModeEndless);
		UIScene.Register();
		GameResultMenuHandler menu = Menu;
		ObjectiveCompletePanel summary = UnityEngine.Object.FindObjectOfType<InGameUIController>().m_completePanelRef;
		ObjectiveCompleteCell cell = summary.m_objectiveCompleteCells[0];
		RaceScene.Run(5f);

		// All objectives done: the level-up panel, then straight to the result; the next level's objectives.
		Cs.CheckObjectiveWithIntTarget(ActionType.kActionTypeRun, "Distance", 500, -1);
		Cs.CheckObjectiveWithIntTarget(ActionType.kActionTypeGet, "Coins", 50, -1);
		Cs.CheckObjectiveWithIntTarget(ActionType.kActionTypePerform, "Jump", 10, -1);
		Assert.Equal("Jump 10 times", FlurryAndroid.LoggedParameters[FlurryAndroid.LoggedEvents.LastIndexOf("ObjectiveBreakUp")]["Level1"]);
		JetSki.instance.Kill();
		RaceScene.Run(4.5f);
		Assert.True(cell.m_checkmark.enabled);
		Tap(summary.gameObject, "OK");
		ObjectiveCompleteSuccessPanel levelUp = UnityEngine.Object.FindObjectOfType<ObjectiveCompleteSuccessPanel>();
		Assert.Equal("2", levelUp.m_LevelNoLabel.text);
		Tap(levelUp.gameObject, "OK");
		Assert.True(menu.gameResultMenuGO.activeSelf);
		Assert.Equal(2, Cs.CurrentLevelNumber);
		Assert.Equal(Cs.GetSessionScore(), PlayGameServices.SubmittedScores["LEADERBOARD_ID_PLACEHOLDER"]); // signed in at the first
		Assert.Equal("Use nitro {0} times", Objective(0)["title"]);

		// Upgrade: back to the menu, on the upgrade page.
		Tap(menu.gameResultMenuGO, "Upgrade");
		Assert.Equal("UI", Engine.LoadedScene);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<UpgradePage>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SkippingAnObjectiveCostsCoinsByItsComplexityAndLevel()
	{
		PlayUIHandler hud = RaceTests.Race(GameMode.kGameModeEndless);
		UIScene.Register();
		RaceScene.Run(1f);
		ObjectiveCell cell = UnityEngine.Object.FindObjectOfType<HudObjectivesGetStats>().m_objectives[1];
		Assert.Equal("collect 50 coins", cell.m_label.text);
		Assert.Equal("200", cell.m_skipOnCost.text); // simple at level 1: 100, and 100 for the level
		Cs.SetTotalCoins(250);
		cell.m_skipButton.SendMessage("OnClick");
		Assert.Equal(50, Cs.GetTotalCoinsInLifetime());
		Assert.Equal(3, (int)Objective(1)["id"]);
		Assert.Equal("use nitro 5 times", cell.m_label.text);

		List<ControlSystemNotificationType> told = new List<ControlSystemNotificationType>();
		ControlSystem.ControlSystemNotification listen = (type, info) => told.Add(type);
		ControlSystem.OnControlSystemUpdate += listen;
		cell.m_skipButton.SendMessage("OnClick");
		ControlSystem.OnControlSystemUpdate -= listen;
		Assert.Equal(new[] { ControlSystemNotificationType.kCSNInsufficientCoins }, told);
		Assert.Equal(50, Cs.GetTotalCoinsInLifetime());
		Assert.Equal(3, (int)Objective(1)["id"]);

		// Home from the pause screen: the menu's main page.
		Tap(hud.gameObject, "Pause");
		Tap(Menu.gameResultMenuGO, "Home");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainMenuPage>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CheckpointRunEndsInSuccessOrFailWithItsScreens()
	{
		RaceTests.Race(GameMode.kGameModeCheckPoint, 0, ControlType.kControlTouch);
		UIScene.Register();
		InGameUIController ui = UnityEngine.Object.FindObjectOfType<InGameUIController>();
		CheckPointResultMenuHandler screens = ui.CheckPointMenuSystem.GetComponent<CheckPointResultMenuHandler>();
		CheckPointUIHandler hud = ui.m_checkPointUIHandler;
		GameResultGetStatsCheckpoint success = screens.checkPointResultMenuGO.GetComponent<GameResultGetStatsCheckpoint>();

		// Out of time without moving: "Time's up!", then the fail screen; replay the same track.
		Engine.Run(70f, 0.25f);
		Assert.True(screens.checkPointResultFailedGO.activeSelf);
		Assert.False(screens.checkPointResultMenuGO.activeSelf);
		Tap(screens.checkPointResultFailedGO, "Replay");
		Assert.False(screens.checkPointResultFailedGO.activeSelf);
		Assert.Equal(0, Cs.GetCheckPointLevel());

		// 500 m within 30 s: three stars, the time and coins shown, the next track unlocked.
		RaceScene.Run(4f);
		hud.m_accelerationButton.SendMessage("OnPress", true);
		for (int i = 0; i < 60 && !screens.checkPointResultMenuGO.activeSelf; i++) RaceScene.Run(0.5f);
		RaceScene.Run(1f);
		Assert.Equal(CheckPointState.kCheckPointSuccess, (CheckPointState)Cs.GetCurrentCheckpointStatus());
		int time = Mathf.RoundToInt(Cs.GetCurrentCheckPointTime());
		Assert.InRange(time, 20, 30);
		Assert.Equal(string.Format("00:{0} MIN", time), success.uilbl_TimeTaken.text);
		Assert.Equal(Cs.GetSessionCoins().ToString(), success.uilbl_Coins.text);
		Assert.Equal("escape point: 1", success.uilbl_CurrentLevel.text);
		Assert.All(success.m_stars, star => Assert.Equal(Color.white, star.color));
		Assert.Equal(1, Cs.GetUnlockedLevel());
		Assert.Equal(new Dictionary<string, string> { { "coins", "51 to 100" }, { "Gems", "1" }, { "Level", "1" } }, FlurryAndroid.LoggedParameters[FlurryAndroid.LoggedEvents.LastIndexOf("Race: Checkpoint1")]);

		// Next: the second track, from the start.
		Tap(success.gameObject, "uiBtn_Next");
		Assert.False(success.gameObject.activeSelf);
		Assert.False(RaceTests.Ski.GetComponent<AudioSource>().mute); // the engine heard again
		Assert.Equal(1, Cs.GetCheckPointLevel());
		Assert.Equal(2f, SkiAt.z, 1);
		Engine.Run(90f, 0.25f);
		Tap(screens.checkPointResultFailedGO, "Upgrade");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<UpgradePage>());
		Assert.All(Engine.Errors, error => Assert.Equal("CheckPoint", error)); // the analytics wrapper logs each end as an error
	}

	[Fact]
	public void PoliceFollowTheSkiAndBoatsOnTheRiverHurtIt()
	{
		RaceTests.Race(GameMode.kGameModeEndless);
		RaceScene.Run(6f);

		// The police follow right behind and close in after a hit.
		PolicePatrol police = UnityEngine.Object.FindObjectOfType<PolicePatrol>();
		Assert.InRange(SkiAt.z - police.transform.position.z, 1.2f, 3f);
		RaceTests.Ski.SendMessage("OnCollisionEnter", new Collision(RaceTests.Thing("LowDamage", 9).gameObject));
		Func<bool> lunged = () => Array.Exists(police.GetComponentsInChildren<PatrolVehicle>(), boat => boat.m_isShaking);
		for (int i = 0; i < 30 && !lunged(); i++) RaceScene.Run(0.1f);
		Assert.True(lunged());
		RaceScene.Run(0.1f);
		Assert.InRange(SkiAt.z - police.transform.position.z, 0.9f, 1.1f);

		// A boat crosses the river as the ski comes near, and hurts it.
		Predicate<Component> ahead = boat => boat.transform.position.z > SkiAt.z + 20f && boat.transform.position.z < SkiAt.z + 140f; // the next
		CCrossingBoat crossing = RaceTests.Find<CCrossingBoat>(ahead);
		Vector3 at = crossing.transform.position;
		SkiAt = new Vector3(0f, SkiAt.y, at.z - 5f);
		RaceScene.Run(0.5f);
		Assert.True(crossing.transform.position.x < at.x - 1f);
		Cs.RestoreFullHealth();
		SkiAt = new Vector3(crossing.transform.position.x, SkiAt.y, at.z - 3f);
		RaceScene.Run(0.2f);
		Assert.Equal(60 - 30, Cs.GetCurrentHealth());

		// An explosive boat blows up near the ski.
		Cs.RestoreFullHealth();
		DistanceBoat explosive = RaceTests.Find<DistanceBoat>(ahead);
		SkiAt = new Vector3(explosive.transform.position.x, SkiAt.y, explosive.transform.position.z - 6f);
		RaceScene.Run(0.2f);
		Assert.False(explosive.m_renderer.enabled);
		Assert.Equal(60 - 15, Cs.GetCurrentHealth());

		// A traffic boat comes up the river: head on, it takes all health.
		CTrackBoat traffic = RaceTests.Find<CTrackBoat>(boat => boat.m_placedChunk != null && ahead(boat));
		at = traffic.transform.position;
		RaceScene.Run(0.5f);
		Assert.True(traffic.transform.position.z < at.z - 1f);
		SkiAt = new Vector3(traffic.transform.position.x, SkiAt.y, traffic.transform.position.z - 4f);
		RaceScene.Run(0.2f);
		Assert.True(JetSki.instance.IsPlayerDead());
		Assert.Equal(0, Cs.GetCurrentHealth());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheHelicopterComesAheadAndItsAttacksReachTheSkiOnItsLaneUnlessOnTheNitro()
	{
		PlayUIHandler hud = RaceTests.Race(GameMode.kGameModeEndless);
		Draw(0, "SurviveBomb");
		Draw(1, "SurviveRocket");
		Cs.SetTotalCoins(1000);
		Cs.BuyAddon("SaveMe");
		RaceScene.Run(6f);
		CHeli heli = Heli;
		Assert.True(heli.gameObject.activeSelf);
		Assert.True(heli.transform.position.z > SkiAt.z);

		// Its first attack, a rocket: the blast lands on the ski, which lives through it on the nitro; the attack survived counts.
		for (int i = 0; i < 300 && heli.m_state != CHeli.eHeliStates.HS_ATTACK; i++) RaceScene.Run(1f / 30f);
		Assert.Equal(CHeli.eAttackType.AT_ROCKET, heli.m_attackType);
		hud.m_rightNitroButton.SendMessage("OnClick");
		for (int i = 0; i < 300 && !heli.m_explosion.activeSelf; i++) RaceScene.Run(1f / 30f);
		Assert.InRange(Vector3.Distance(heli.m_explosion.transform.position, SkiAt), 0f, heli.m_rocketExplosionDistance);
		RaceScene.Run(5.5f);
		Assert.Equal(1f, Progress(1));
		Assert.False(JetSki.instance.IsPlayerDead());

		// The next, a bomb dropped ahead of the ski keeping its lane, lands on it: dead whatever its health, the save-me offer.
		for (int i = 0; i < 900 && !JetSki.instance.IsPlayerDead(); i++)
		{
			Cs.RestoreFullHealth(); // the crates on the way do not end the run first
			RaceScene.Run(1f / 30f);
		}
		Assert.True(heli.m_bomb.GetComponent<Bomb>().hasHitPlayer);
		Assert.True(Cs.GetCurrentHealth() > 0);
		RaceScene.Run(0.5f);
		Assert.True(Menu.saveMeMenuGO.activeSelf);

		// Saved, the ski rides on; once the blast is cleared the bomb carries no hit into its next drop.
		Tap(Menu.saveMeMenuGO, "SaveMe");
		RaceScene.Run(6f);
		Assert.False(heli.m_bomb.GetComponent<Bomb>().hasHitPlayer);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheHelicopterStaysAwayInsideAnAvoidSpace()
	{
		RaceTests.Race(GameMode.kGameModeEndless);
		GameObject heli = GameObject.Find("World").transform.Find("Helicopter").gameObject;
		RaceScene.Run(1f);
		RaceTests.Ski.SendMessage("OnTriggerEnter", RaceTests.Thing(Tags.cHeliAvoidEnterTrigger, 0));
		RaceScene.Run(8f);
		Assert.False(heli.activeSelf);
		RaceTests.Ski.SendMessage("OnTriggerEnter", RaceTests.Thing(Tags.cHeliAvoidExitTrigger, 0));
		RaceScene.Run(4f);
		Assert.True(heli.activeSelf);
	}
}
