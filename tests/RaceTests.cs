/*
 * Drives scripted jet-ski races through the test host and checks what the game shows and keeps.
 * Race() resets the engine, seeds a fresh save folder with a score history for a given number of
 * past games, fixes the random seed, and sets the mode, jet ski and control type before loading
 * the race scene. Each test then advances game time with RaceScene.Run and delivers pickups, hits
 * and button presses as messages to the ski or the UI. Afterwards it asserts on the HUD labels,
 * the ControlSystem's session figures, the ski's speed and position, and the laid-out chunks.
 * Thing and Find supply the colliders and scene objects the messages need.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>A race from the "ChunkTestBed" scene as the example builds it; pickups and hits are the messages the host delivers.</summary>
public class RaceTests
{
	/// <summary>A race as after the menu, by a player who has played the given number of games before.</summary>
	internal static PlayUIHandler Race(GameMode mode, int jetSki = 0, ControlType control = ControlType.kControlAccelerometer, int gamesPlayed = 0, string dataPath = null, bool newPlayer = false)
	{
		Engine.Reset();
		// A null dataPath gives each race its own new temporary folder, so saved progress from
		// earlier tests cannot leak in.
		Engine.PersistentDataPath = dataPath ?? Directory.CreateTempSubdirectory("race").FullName;
		string history = File.ReadAllText(Path.Combine(Engine.ResourcesPath, "ScoreHistory.txt"));
		// Copies the bundled score history with its zero session count replaced by gamesPlayed; if
		// the searched text is absent, Replace leaves the copy unchanged.
		File.WriteAllText(Path.Combine(Engine.PersistentDataPath, "ScoreHistory.txt"), history.Replace("SessionCount</key><integer>0", "SessionCount</key><integer>" + gamesPlayed));
		// A fixed seed makes every use of UnityEngine.Random repeat the same sequence on each run.
		UnityEngine.Random.InitState(3);
		FlurryAndroid.LoggedEvents.Clear();
		FlurryAndroid.LoggedParameters.Clear();
		RaceScene.Register();
		ControlSystem.SharedInstance();
		Engine.Step(); // as after the menu: the ControlSystem has started and lives on
		ControlSystem.SharedInstance().Mode = mode;
		ControlSystem.SharedInstance().JetskiIndex = jetSki;
		if (!newPlayer)
		{
			PlayerPrefs.SetString("cIsCollectItemsScreenShown", bool.TrueString); // tutorials seen before
			PlayerPrefs.SetString("cIsAvoidItemsScreenShown", bool.TrueString);
			PlayerPrefs.SetString("cIsCheckpointTutorialScreenShown", bool.TrueString);
		}
		// The control type is stored as its integer value, which the checkpoint test reads back
		// unchanged after the c key.
		PlayerPrefs.SetInt("CONTROLSTATUS", (int)control);
		Engine.LoadScene("ChunkTestBed");
		// Returns null if the loaded scene has no active PlayUIHandler.
		return UnityEngine.Object.FindObjectOfType<PlayUIHandler>();
	}

	internal static GameObject Ski { get { return JetSki.instance.gameObject; } }
	static CommonScreenHandler Screens { get { return UnityEngine.Object.FindObjectOfType<CommonScreenHandler>(); } }
	/// <summary>
	/// Passing true includes inactive children, so the label is still found once the countdown
	/// screen has been hidden.
	/// </summary>
	static UILabel Countdown { get { return Screens.countdownScreen.GetComponentInChildren<UILabel>(true); } }
	/// <summary>
	/// FindObjectsOfType returns only active objects, and Array.Find gives the first match or null.
	/// </summary>
	internal static T Find<T>(Predicate<T> match) where T : Component { return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), match); }
	/// <summary>
	/// Builds a bare box-collider object with the given tag and layer under a new "Set" parent, to
	/// hand to the ski's trigger and collision handlers.
	/// </summary>
	internal static Collider Thing(string tag, int layer)
	{
		GameObject go = new GameObject(tag, typeof(BoxCollider));
		go.tag = tag;
		go.layer = layer;
		go.transform.parent = new GameObject("Set").transform;
		return go.GetComponent<Collider>();
	}

	[Fact]
	public void AFirstRaceStartsWithTheChosenJetSkiAfterTheCountdownThenShowsTheTutorials()
	{
		// newPlayer leaves the three tutorial flags unset, so the tutorials will show in this
		// race.
		PlayUIHandler hud = Race(GameMode.kGameModeEndless, 2, newPlayer: true);
		GameObject ski = GameController.SharedInstance().GetCurrentJetSki();
		Assert.Equal("JetSki2(Clone)", ski.name);
		Assert.Same(ski, GameObject.FindGameObjectWithTag("Player"));
		Assert.Equal(ControlSystem.SharedInstance().GetJetSkiTopSpeed(), JetSki.instance.GetTopSpeed());

		RaceScene.Run(1.5f);
		// 1.5 s into the countdown its label reads "2".
		Assert.Equal("2", Countdown.text);
		Assert.True(ControlSystem.SharedInstance().enabled); // the endless session started on load
		Assert.Equal(0f, JetSki.instance.currentSpeed);
		Assert.Equal("000000000", hud.m_scoreLabel.text);
		Assert.Equal("00000000", hud.m_coinLabel.text);
		Assert.Equal(ControlSystem.SharedInstance().GetCurrentLevel().ToString(), hud.m_levelLabel.text);

		// At 4.5 s in total the countdown is over and the ski has picked up speed.
		RaceScene.Run(3f);
		Assert.False(Countdown.gameObject.activeSelf);
		Assert.True(JetSki.instance.currentSpeed > 5f);

		// Four seconds on, the collect-items tutorial pauses the race; its button closes it, the avoid-items one follows.
		Ski.SendMessage("OnTriggerEnter", Thing(Tags.cHeliAvoidEnterTrigger, 0)); // the helicopter kept away
		RaceScene.Run(4f);
		Assert.True(Screens.collectItemsScreen.activeSelf);
		// A zero timeScale is how the tutorial screen holds the race still.
		Assert.Equal(0f, Time.timeScale);
		Screens.collectItemsScreen.transform.Find("Close").gameObject.SendMessage("OnClick");
		Assert.False(Screens.collectItemsScreen.activeSelf);
		RaceScene.Run(3f);
		Assert.True(Screens.avoidItemsScreen.activeSelf);
		// The position is recorded before the close, so the 5-unit advance half a second later
		// shows the race running again.
		float z = Ski.transform.position.z;
		Screens.avoidItemsScreen.transform.Find("Close").gameObject.SendMessage("OnClick");
		RaceScene.Run(0.5f);
		Assert.False(Screens.avoidItemsScreen.activeSelf);
		Assert.True(Ski.transform.position.z > z + 5f);

		// The c key brings the tutorials back for the next race, and keeps the other settings.
		Input.Press(KeyCode.C);
		RaceScene.Run(0.1f);
		// The c key deletes the tutorial flag but leaves CONTROLSTATUS, which still reads the
		// accelerometer value rather than the -1 default.
		Assert.False(PlayerPrefs.HasKey("cIsAvoidItemsScreenShown"));
		Assert.Equal((int)ControlType.kControlAccelerometer, PlayerPrefs.GetInt("CONTROLSTATUS", -1));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheJetSkiRunsDownTheRiverLaidAheadOfIt()
	{
		PlayUIHandler hud = Race(GameMode.kGameModeEndless);
		UILabel banner = hud.m_uiNotification.m_objectiveUINotification.m_text;
		RaceScene.Run(1f);
		Ski.SendMessage("OnTriggerEnter", Thing(Tags.cHeliAvoidEnterTrigger, 0)); // the helicopter kept away
		// Runs at most 80 half-second steps, 40 s in all, stopping as soon as the distance banner
		// reads "500 M".
		for (int i = 0; i < 80 && banner.text != "500 M"; i++) RaceScene.Run(0.5f);
		ControlSystem cs = ControlSystem.SharedInstance();
		Vector3 position = JetSki.instance.Trans.position;
		Assert.InRange(cs.GetSessionDistanceCovered(), 500, 550); // the "500 M" banner shows
		Assert.InRange(position.z, 500f, 560f);
		// The ski stays on the river's centre line, x = 0 to two decimals.
		Assert.Equal(0f, position.x, 2);

		List<CChunk> chunks = new List<CChunk>(UnityEngine.Object.FindObjectsOfType<CChunk>());
		// Sorted by start distance, index 1 is the ski's chunk and index 4 the farthest ahead.
		chunks.Sort((a, b) => a.distanceTillThisChunk.CompareTo(b.distanceTillThisChunk));
		Assert.Equal(5, chunks.Count); // one behind the ski's chunk, three ahead
		Assert.Same(JetSki.instance.GetCurrentChunk(), chunks[1]);
		// The farthest chunk starts more than two chunk lengths beyond the ski.
		Assert.True(chunks[4].distanceTillThisChunk > position.z + 2 * RaceScene.ChunkLength);
		// One chunk's next placement equals the following chunk's position, so chunks are laid end
		// to end.
		Assert.Equal(chunks[2].transform.position.z, chunks[1].GetNextPlacement().z, 3);
		Assert.True(chunks[4].transform.Find("ObstaclesMedium").gameObject.activeSelf);
		Assert.NotNull(Find<CTrackElement>(e => e.tag == "Coin" && e.transform.position.z > chunks[4].distanceTillThisChunk));
		Assert.NotNull(Find<CTrackBoat>(b => b.m_placedChunk != null));
		Assert.NotNull(Find<CStructure>(s => s.transform.position.z > position.z));

		// The score label is the session score padded to nine digits.
		Assert.Equal(cs.GetSessionScore().ToString("000000000"), hud.m_scoreLabel.text);
		Assert.True(cs.GetSessionScore() >= cs.GetSessionDistanceCovered());
	}

	[Fact]
	public void PickupsAddCoinsGemsAndAddOnsWithTheirBanners()
	{
		PlayUIHandler hud = Race(GameMode.kGameModeEndless);
		// 4.5 s takes the race past the countdown, as in the first test.
		RaceScene.Run(4.5f);
		ControlSystem cs = ControlSystem.SharedInstance();
		UILabel banner = hud.m_uiNotification.m_powerUpUINotification.m_text;
		CTrackElement coin = Find<CTrackElement>(e => e.tag == "Coin");
		// The coin is picked up by handing its collider to the ski's trigger handler.
		Ski.SendMessage("OnTriggerEnter", coin.collider);
		RaceScene.Run(0.3f);
		Assert.False(coin.gameObject.activeSelf);
		Assert.Equal("00000001", hud.m_coinLabel.text);

		int gems = cs.GetTotalGemsInLifetime();
		// A Gem on layer 12 raises the lifetime gem total at once, without any game time passing.
		Ski.SendMessage("OnTriggerEnter", Thing("Gem", 12));
		Assert.Equal(gems + 1, cs.GetTotalGemsInLifetime());
		Assert.Equal("GEM", banner.text);
		RaceScene.Run(2.5f);

		Ski.SendMessage("OnTriggerEnter", Thing("CoinMagnet", 10));
		Assert.True(JetSki.instance.m_coinMagnet.activeSelf);
		Assert.Equal("MAGNET", banner.text);
		// Picks a coin more than 5 units ahead, so its pull toward the ski can be measured.
		CTrackElement far = Find<CTrackElement>(e => e.tag == "Coin" && e.transform.position.z > Ski.transform.position.z + 5f);
		float gap = Vector3.Distance(far.transform.position, Ski.transform.position);
		JetSki.instance.m_coinMagnet.SendMessage("OnTriggerEnter", far.collider);
		RaceScene.Run(0.3f);
		// The magnet pulls the coin more than 5 units closer within 0.3 s.
		Assert.True(Vector3.Distance(far.transform.position, Ski.transform.position) < gap - 5f);

		Ski.SendMessage("OnTriggerEnter", Thing("ScoreMultiplier", 10));
		int coins = cs.GetSessionCoins();
		Ski.SendMessage("OnTriggerEnter", Find<CTrackElement>(e => e.tag == "Coin").collider);
		// With the multiplier on, one coin counts as 2.
		Assert.Equal(coins + 2, cs.GetSessionCoins());
		Ski.SendMessage("OnTriggerEnter", Thing("MegaCoins", 10));
		Assert.True(cs.GetSessionCoins() > coins + 2);

		Ski.SendMessage("OnTriggerEnter", Find<CTrackElement>(e => e.tag == "JumpTrigger").collider);
		Assert.True(JetSki.instance.IsJumping());

		hud.m_uiNotification.CompleteGameEventAnimation(); // the magnet's banner stays while it runs
		int bonus = cs.GetBonusScored();
		GameObject nearMiss = Ski.transform.Find("NearMiss").gameObject;
		// Entering and leaving the NearMiss trigger without a collision scores the near-miss
		// bonus.
		Collider crate = Thing("LowDamage", 9);
		nearMiss.SendMessage("OnTriggerEnter", crate);
		nearMiss.SendMessage("OnTriggerExit", crate);
		Assert.True(cs.GetBonusScored() > bonus);
		Assert.Equal("NEAR MISS", banner.text);
	}

	[Fact]
	public void HitsLowerHealthUnlessArmourGhostsThem()
	{
		PlayUIHandler hud = Race(GameMode.kGameModeEndless);
		RaceScene.Run(4.5f);
		ControlSystem cs = ControlSystem.SharedInstance();
		healthbarnotification hint = UnityEngine.Object.FindObjectOfType<healthbarnotification>();
		int full = cs.GetCurrentHealth();
		Ski.SendMessage("OnCollisionEnter", new Collision(Thing("LowDamage", 9).gameObject));
		// A LowDamage hit costs 15 health and a MediumDamage hit a further 30, 45 in all.
		Assert.Equal(full - 15, cs.GetCurrentHealth());
		// The bar shows health in hundredths: 85 health would give a fill of 0.85.
		Assert.Equal((full - 15) * 0.01f, hud.m_healthBar.m_healthSprite.fillAmount, 3);
		Assert.True(hint.m_hint.activeSelf);
		Ski.SendMessage("OnCollisionEnter", new Collision(Thing("MediumDamage", 9).gameObject));
		Assert.Equal(full - 45, cs.GetCurrentHealth());
		// The hint count stays at 1 over both hits, and the hint hides again within 3.5 s.
		Assert.Equal(1, hint.count);
		RaceScene.Run(3.5f);
		Assert.False(hint.m_hint.activeSelf);

		// With armour, a crate in the way is ghosted while the ski passes: no harm.
		JetSki.instance.m_armour.SetActive(true); // as the Armour add-on does
		Collider crate = Thing("HighDamage", 9);
		// The crate is placed 3.5 units ahead of the ski; one 1/30 s frame later it is disabled,
		// and 0.6 s after that it is enabled again with health unchanged.
		crate.transform.position = Ski.transform.position + Ski.transform.forward * 3.5f;
		RaceScene.Run(1f / 30f);
		Assert.False(crate.enabled);
		RaceScene.Run(0.6f);
		Assert.True(crate.enabled);
		Assert.Equal(full - 45, cs.GetCurrentHealth());
	}

	[Fact]
	public void NitroFillsSpeedsUpTheSkiAndEmptiesButNotMidJump()
	{
		PlayUIHandler hud = Race(GameMode.kGameModeEndless);
		// After 7 s the nitro gauge is full and the ski has settled at cruising speed.
		RaceScene.Run(7f);
		UIButton nitro = hud.m_rightNitroButton;
		// The cruising speed is 28% of the top speed, and the ski holds it to within 0.5 below.
		float topSpeed = JetSki.instance.GetTopSpeed() * 0.28f;
		Assert.Equal(1f, hud.m_rightNitroSprite.fillAmount);
		Assert.True(nitro.isEnabled);
		Assert.InRange(JetSki.instance.currentSpeed, topSpeed - 0.5f, topSpeed + 0.01f);

		// While the ski is mid-jump, pressing nitro does nothing.
		JetSki.instance.StartJump();
		nitro.SendMessage("OnClick");
		Assert.False(ControlSystem.SharedInstance().IsNitroActive());
		// 1.5 s is enough for the jump to end, so the next press is accepted.
		RaceScene.Run(1.5f);

		nitro.SendMessage("OnClick");
		RaceScene.Run(1f);
		Assert.True(JetSki.instance.IsApplyingNitroBoost());
		Assert.False(nitro.isEnabled);
		// The boost lifts the speed above 1.4 times cruising and drains part of the gauge; after
		// 2.5 s more the boost has ended and the gauge is almost empty.
		Assert.True(JetSki.instance.currentSpeed > topSpeed * 1.4f);
		Assert.InRange(hud.m_rightNitroSprite.fillAmount, 0.3f, 0.8f);
		RaceScene.Run(2.5f);
		Assert.False(JetSki.instance.IsApplyingNitroBoost());
		Assert.True(JetSki.instance.currentSpeed <= topSpeed + 0.01f);
		Assert.InRange(hud.m_rightNitroSprite.fillAmount, 0.001f, 0.1f);
	}

	[Fact]
	public void PauseStopsGameTimeAndHidesTheHud()
	{
		PlayUIHandler hud = Race(GameMode.kGameModeEndless);
		RaceScene.Run(6f);
		GameResultMenuHandler menu = UnityEngine.Object.FindObjectOfType<GameResultMenuHandler>();
		GameObject hudItems = UnityEngine.Object.FindObjectOfType<HUDHandler>().HUDItems;
		hud.transform.Find("Pause").gameObject.SendMessage("OnClick");
		// Position, game time and session time are recorded at the moment of pausing; none may
		// change during the paused second.
		float z = Ski.transform.position.z, time = Time.time, session = GameController.m_sessionTime;
		RaceScene.Run(1f);
		Assert.True(GameController.SharedInstance().IsGamePaused);
		Assert.Equal(time, Time.time);
		Assert.Equal(z, Ski.transform.position.z);
		Assert.Equal(session, GameController.m_sessionTime);
		Assert.False(hudItems.activeSelf);
		Assert.True(menu.gameResultMenuGO.activeSelf);

		menu.gameResultMenuGO.transform.Find("Resume").gameObject.SendMessage("OnClick");
		RaceScene.Run(1f);
		// Resume restores a timeScale of 1, and the next second moves the ski more than 10 units
		// and adds at least 0.9 s of session time.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(hudItems.activeSelf);
		Assert.True(Ski.transform.position.z > z + 10f);
		Assert.True(GameController.m_sessionTime > session + 0.9f);
	}

	[Fact]
	public void CheckpointRunHasItsHudButtonsAndFinishMarker()
	{
		// Checkpoint mode with touch controls uses its own HUD and buttons instead of the endless
		// HUD.
		PlayUIHandler hud = Race(GameMode.kGameModeCheckPoint, 0, ControlType.kControlTouch);
		ControlSystem cs = ControlSystem.SharedInstance();
		CheckPointUIHandler checkPoint = UnityEngine.Object.FindObjectOfType<InGameUIController>().m_checkPointUIHandler;
		RaceScene.Run(1f);
		Assert.Empty(Engine.Errors);
		Assert.False(hud.gameObject.activeSelf);
		Assert.True(checkPoint.gameObject.activeInHierarchy);
		// Before the countdown ends, the session is not running.
		Assert.False(cs.enabled);
		Assert.Equal("01:00", checkPoint.m_timeLabel.text);
		Assert.All(checkPoint.m_stars, star => Assert.Equal(Color.gray, star.color));

		RaceScene.Run(4f);
		Assert.True(cs.enabled); // the session starts with the countdown's end
		Assert.Equal(0f, JetSki.instance.currentSpeed, 3);
		// The ski does not move by itself in this mode: it stays at zero speed until the
		// accelerate button is held.
		checkPoint.m_accelerationButton.SendMessage("OnPress", true);
		RaceScene.Run(8f);
		float speed = JetSki.instance.currentSpeed;
		Assert.True(speed > 15f);
		// Eight seconds after the countdown, the one-minute timer reads "00:52".
		Assert.Equal("00:52", checkPoint.m_timeLabel.text);
		CChunk last = Find<CChunk>(c => c.hasCheckPointEndMarker);
		GameObject marker = Find<Transform>(t => t.name.StartsWith("CheckPointEnd")).gameObject;
		// The finish marker sits at the checkpoint's target distance on the centre line, and its
		// chunk has no next chunk.
		Assert.Equal(cs.GetCurrentCheckPointTargetDistance(), marker.transform.position.z, 2);
		Assert.Equal(0f, marker.transform.position.x, 2);
		Assert.Null(last.nextChunk);

		int coins = cs.GetSessionCoins();
		Ski.SendMessage("OnTriggerEnter", Find<CTrackElement>(e => e.tag == "Coin").collider);
		Assert.Equal((coins + 1).ToString("00000000"), checkPoint.m_coinLabel.text);
		UIInputsHandlerCheckpoint steer = UnityEngine.Object.FindObjectOfType<UIInputsHandlerCheckpoint>();
		// Steer right is held for half a second and then released, which leaves the ski's heading
		// turned toward positive x.
		steer.repeatBtn_SteerRight.SendMessage("OnPress", true);
		RaceScene.Run(0.5f);
		steer.repeatBtn_SteerRight.SendMessage("OnPress", false);
		Assert.True(Ski.transform.forward.x > 0.1f);
		checkPoint.m_accelerationButton.SendMessage("OnPress", false);
		// Releasing accelerate and holding brake takes more than 5 off the speed within a second.
		checkPoint.m_brakeButton.SendMessage("OnPress", true);
		RaceScene.Run(1f);
		Assert.True(JetSki.instance.currentSpeed < speed - 5f);
	}
}
