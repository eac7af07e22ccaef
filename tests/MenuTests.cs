/*
 * Plays the "UI" menu scene through its pages as a player would, one xUnit fact per journey. Each
 * fact starts with NewGame, and most then use OpenMenu to load the menu and take its main page.
 * Tap and Escape each run the engine for a second afterwards, so a page change has finished before
 * the next check. Shown asserts that exactly one page is up and returns it typed, so each step
 * both checks the last transition and yields the page for the next tap. Every fact ends by
 * asserting that the engine logged no errors.
 */
using System.IO;
using UnityEngine;
using UIConstants;
using Xunit;

/// <summary>The menu, from the "UI" scene as the example builds it, tapped as a player would.</summary>
public class MenuTests
{
	/// <summary>
	/// Resets the engine before anything is set, then gives it a data path and the scenes. The
	/// shared control system is fetched only after that, and one step lets it start before any fact
	/// acts.
	/// </summary>
	static ControlSystem NewGame()
	{
		Engine.Reset();
		// Each game gets a new temporary directory, so files saved by an earlier fact are never
		// read back.
		Engine.PersistentDataPath = Directory.CreateTempSubdirectory("menu").FullName;
		// Cleared because some facts assert the exact, ordered list of logged analytics events.
		FlurryAndroid.LoggedEvents.Clear();
		UIScene.Register(StoreUI.Build);
		// The race scene is registered empty, so starting a checkpoint can switch scenes without
		// building a track.
		Engine.RegisterScene("ChunkTestBed", () => { });
		ControlSystem cs = ControlSystem.SharedInstance();
		Engine.Step();
		return cs;
	}

	static MainMenuPage OpenMenu()
	{
		Engine.LoadScene("UI");
		// One second lets the scene start up and the first page finish opening before Shown
		// inspects it.
		Engine.Run(1f);
		return Shown<MainMenuPage>();
	}

	/// <summary>The one page on screen, of the type expected.</summary>
	static T Shown<T>() where T : UIPageBase
	{
		UIPageBase[] shown = UnityEngine.Object.FindObjectsOfType<UIPageBase>();
		// Fails if a transition left both pages alive or none at all, which is how each step
		// proves the previous page closed.
		Assert.Single(shown);
		return Assert.IsType<T>(shown[0]);
	}

	static string StripTitle { get { return MenuHandler.GetInstance().GetMainStrip().m_label.text; } }

	static void Tap(GameObject button)
	{
		// Delivered by SendMessage, the way the UI's click handlers receive taps.
		button.SendMessage("OnClick");
		Engine.Run(1f);
	}

	static void Escape()
	{
		Input.Press(KeyCode.Escape);
		Engine.Run(1f);
	}

	[Fact]
	public void GameStartsOnThePageStoredInStartWithPageThenOnTheMainMenu()
	{
		NewGame();
		PlayerPrefs.SetInt("StartWithPage", 2); // as the checkpoint result's Upgrade button stores it
		Engine.LoadScene("UI");
		Engine.Run(1f);
		// The stored page is consumed on use: the key is left at 0 rather than removed, so the
		// default -1 is not returned and the next load shows the main menu.
		Shown<UpgradePage>();
		Assert.Equal("Upgrade", StripTitle);
		Assert.Equal(0, PlayerPrefs.GetInt("StartWithPage", -1));

		OpenMenu();
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PagesSwitchByButtonsAndEscapeWithTheTitleStripAndTheExitAlertQuits()
	{
		NewGame();
		MainMenuPage main = OpenMenu();
		Tap(main.m_buttonOptions);
		Assert.Equal("Options", StripTitle);
		Tap(Shown<OptionsPage>().m_backButton);
		Shown<MainMenuPage>();
		Tap(main.m_buttonCheckpoint);
		Assert.Equal("Escape Mode", StripTitle);
		Escape();
		Shown<MainMenuPage>();
		// Only the two button taps log events; going back by button or by Escape adds nothing to
		// the list.
		Assert.Equal(new[] { "Home: Home Tap Options", "Home: Tap Checkpoint" }, FlurryAndroid.LoggedEvents);

		// Escape on the main page raises the exit alert instead of leaving a page; No keeps the
		// game running.
		Escape();
		Tap(Shown<ExitGameAlart>().m_buttonNo);
		Shown<MainMenuPage>();
		Assert.False(Engine.QuitRequested);
		Escape();
		Tap(Shown<ExitGameAlart>().m_buttonYes);
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ProfileAndStatsShowTheLifetimeFiguresLevelAndStars()
	{
		ControlSystem cs = NewGame();
		cs.OnSessionStart();
		cs.UpdatePlayerDisplacement(500f); // the first objective, "cover 500 m": a star
		Engine.Run(0.5f);
		cs.OnSessionFinished();
		// The coins are set after the session ends, so the top-right label shows this value
		// directly.
		cs.SetTotalCoins(1234);

		Tap(OpenMenu().m_buttonProfile);
		Assert.Equal("Total Number of Challenges Won - 0", Shown<ProfilePage>().GetComponentInChildren<ChallangeModeProfile>().m_totalWonLabel.text);
		Tap(Shown<ProfilePage>().m_buttonStats);
		States stats = Shown<States>();
		Assert.Equal("High score:  450", stats.m_highScoreLabel.text);
		Assert.Equal("longest run:  500", stats.m_longestRunLabel.text);
		Assert.Equal("Total games: 1", stats.m_totalGamesLabel.text);
		Assert.Equal("1234", stats.m_totalCoinsTopRightLabel.text);
		Assert.Equal("Level " + cs.GetCurrentLevel(), stats.m_levelLabel.text);
		// One star, the one earned by the distance objective above.
		Assert.Single(stats.m_stars.FindAll(star => star.activeSelf));
		Tap(stats.m_backButton);
		Escape();
		Shown<MainMenuPage>();
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UpgradePageBuysEquipsAndUpgradesBoatsForCoinsElseOffersTheStore()
	{
		ControlSystem cs = NewGame();
		cs.SetTotalCoins(3000);
		Tap(OpenMenu().m_buttonJetSkiStore);
		UpgradePage upgrade = Shown<UpgradePage>();
		Assert.True(upgrade.m_boats[0].activeSelf);
		Assert.True(upgrade.m_equippedButton.activeSelf);
		Assert.Equal("3000", UnityEngine.Object.FindObjectOfType<TopBar>().m_coinslabel.text);

		UpgradeCell acceleration = upgrade.m_buttonAcceleration.GetComponent<UpgradeCell>();
		// The cost is read from the label, so the check holds at any price: a label of 200 must
		// leave 2800 coins.
		int cost = int.Parse(acceleration.m_costLabel.text);
		int width = upgrade.m_progressbarAcceleration.width;
		Tap(upgrade.m_buttonAcceleration);
		Assert.Equal(3000 - cost, cs.GetTotalCoinsInLifetime());
		Assert.Equal(1f, cs.GetCurrentLevelForJetSkiAtIndex(0, UpgradeType.kUpgradeAcceleration));
		Assert.True(upgrade.m_progressbarAcceleration.width > width);
		Assert.Equal(cs.GetNextLevelCostForJetSkiAtIndex(0, UpgradeType.kUpgradeAcceleration).ToString(), acceleration.m_costLabel.text);
		Engine.Run(1f); // a bar still growing blocks the next tap
		// Each of the other three buttons gets its own second, so afterwards speed, health and
		// nitro each stand at level 1.
		foreach (GameObject button in new[] { upgrade.m_ButtonTopspeed, upgrade.m_buttonHandling, upgrade.m_buttonNitro })
		{
			Tap(button);
			Engine.Run(1f);
		}
		Assert.Equal(1f, cs.GetCurrentLevelForJetSkiAtIndex(0, UpgradeType.kUpgradeSpeed));
		Assert.Equal(1f, cs.GetCurrentLevelForJetSkiAtIndex(0, UpgradeType.kUpgradeHealth));
		Assert.Equal(1f, cs.GetNitroLevelForJetSkiAtIndex(0));

		// 2600 less the second boat's 2500 leaves exactly 100, which the wallet and the top bar
		// must both show.
		cs.SetTotalCoins(2600);
		Tap(upgrade.m_buttonChangeBoatRight);
		Assert.True(upgrade.m_boats[1].activeSelf);
		Assert.Equal(" 2500", upgrade.mboatCost.text);
		Tap(upgrade.m_buttonBuyBoat);
		Assert.Equal(100, cs.GetTotalCoinsInLifetime());
		Assert.Equal("100", UnityEngine.Object.FindObjectOfType<TopBar>().m_coinslabel.text);
		Tap(upgrade.m_buttonOwned);
		Assert.Equal(1, cs.JetskiIndex);
		Assert.True(upgrade.m_equippedButton.activeSelf);

		// Too few coins: for an upgrade, then for a boat; Yes opens the store on the coin panel.
		MainStrip strip = MenuHandler.GetInstance().GetMainStrip();
		strip.m_scaleSpeed = 1f; // the strip's default speed, under a pixel a frame
		Tap(upgrade.m_buttonAcceleration);
		Shown<EnoughCoinAlert>();
		Engine.Run(8f); // the title strip grows from the upgrade page's placement to the alert's
		Assert.Equal(400, strip.m_bg.height);
		Escape();
		Tap(Shown<UpgradePage>().m_buttonChangeBoatRight);
		Tap(upgrade.m_buttonBuyBoat);
		// Two steps right is the third boat, and 100 coins cannot buy it, so its status stays 0.
		Assert.Equal(0, PlayerPrefs.GetInt("BuyingStatus2"));
		Tap(Shown<EnoughCoinAlert>().m_buttonYes);
		StorePage store = Shown<StorePage>();
		// The coin panel is active and the gems panel is not.
		Assert.Equal(new[] { true, false }, new[] { store.m_panelCoin.activeSelf, store.m_panelGems.activeSelf });
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CheckpointListShowsEachTrackAndStartsOnlyAnUnlockedOne()
	{
		ControlSystem cs = NewGame();
		Tap(OpenMenu().m_buttonCheckpoint);
		CheckPointCell[] cells = Shown<CheckPointPage>().GetComponentsInChildren<CheckPointCell>();
		Assert.Equal(cs.GetAllCheckpointChallenges().Count, cells.Length);
		// The first track shows its time limit and a gray, unearned star, and it alone is
		// unlocked.
		Assert.Equal("in 1:00 min.", cells[0].m_time.text);
		Assert.Equal(Color.gray, cells[0].m_stars[0].color);
		Assert.False(cells[0].m_lock.activeSelf);
		Assert.True(cells[1].m_lock.activeSelf);

		// A tap on the locked cell changes neither the scene nor the mode. The tap on the unlocked
		// first cell loads the race at checkpoint 0.
		cells[1].SendMessage("OnClick");
		Engine.Step();
		Assert.Equal("UI", Application.loadedLevelName);
		Assert.Equal(GameMode.kGameModeEndless, cs.Mode);
		cells[0].SendMessage("OnClick");
		Engine.Step();
		Assert.Equal("ChunkTestBed", Application.loadedLevelName);
		Assert.Equal(GameMode.kGameModeCheckPoint, cs.Mode);
		Assert.Equal(0, cs.GetCheckPointLevel());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ObjectivesAboutCreditsAndTheAlertPages()
	{
		NewGame();
		MainMenuPage main = OpenMenu();
		Tap(main.m_buttonObjectives);
		objectiveTest objectives = Shown<objectiveTest>();
		// Tapping a slot's button replaces the objective in that slot.
		Assert.Equal("Cover X m distance 0", objectives.m_objectiveLable[0].text);
		Tap(objectives.m_objective1Button);
		Assert.Equal("Collect X coins 3", objectives.m_objectiveLable[0].text);
		objectives.m_level = 3; // a page set for level 3: its third slot holds a medium objective
		Tap(objectives.m_objective3Button);
		Assert.Equal("Use Nitro X times 7 ", objectives.m_objectiveLable[2].text);
		Escape();

		// About scrolls by itself after 5 s and returns to the options at the end.
		Tap(main.m_buttonOptions);
		Tap(Shown<OptionsPage>().m_buttonAbout);
		AboutPage about = Shown<AboutPage>();
		float top = about.m_panel.transform.localPosition.y;
		// Still at the top after three seconds but moved after six, so the scroll starts in
		// between.
		Engine.Run(3f);
		Assert.Equal(top, about.m_panel.transform.localPosition.y);
		Engine.Run(3f);
		Assert.True(about.m_panel.transform.localPosition.y > top);
		// These 35 seconds carry the scroll to its end, which reopens the options page.
		Engine.Run(35f);
		Tap(Shown<OptionsPage>().m_buttonCredits);
		Assert.Equal("Credits", StripTitle);
		Escape();
		Tap(Shown<OptionsPage>().m_backButton);

		// Offline, the leaderboard shows the generic alert, whose OK leads back to the main menu.
		Engine.Reachability = NetworkReachability.NotReachable;
		Tap(main.m_buttonLeaderboard);
		UIAlert alert = Shown<UIAlert>();
		Assert.Equal("unable to connect", alert.m_alertTitle.text);
		// The generic alert here offers only OK; its cancel button stays hidden.
		Assert.False(alert.m_cancelBtn.activeSelf);
		Tap(alert.m_okBtn);
		Shown<MainMenuPage>();
		Assert.Empty(Engine.Errors);
	}
}
