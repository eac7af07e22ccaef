using System.Collections.Generic;
using System.IO;
using Chartboost;
using mp;
using UIConstants;
using UnityEngine;
using Xunit;

/// <summary>Store, carrier billing, ads, sponsor and analytics, through the classes the game creates.</summary>
public class StoreTests
{
	static void NewWorld(string dataPath = null)
	{
		Engine.Reset();
		Engine.PersistentDataPath = dataPath ?? Directory.CreateTempSubdirectory("store").FullName;
		AdMob.Calls.Clear();
		CBBinding.Calls.Clear();
		InMobiAndroid.Calls.Clear();
		FlurryAndroid.LoggedEvents.Clear();
		FlurryAndroid.LoggedParameters.Clear();
		IAP.PaidPurchases = 0;
		MpJVMBridge.OperatorSupported = false;
		MpJVMBridge.BilledCredits = 0;
	}

	// The menu scene with its store page, opened on the main menu (a next launch on a data folder given).
	static MainMenuPage OpenMenu(string dataPath = null)
	{
		NewWorld(dataPath);
		UIScene.Register(StoreUI.Build);
		Engine.LoadScene("UI");
		Engine.Run(1f);
		return Object.FindObjectOfType<MainMenuPage>();
	}

	static T Tap<T>(GameObject button) where T : UIPageBase
	{
		button.SendMessage("OnClick");
		Engine.Run(1f);
		UIPageBase[] shown = Object.FindObjectsOfType<UIPageBase>();
		Assert.Single(shown);
		return Assert.IsType<T>(shown[0]);
	}

	[Fact]
	public void StoreOpensOnItsPanelAndCreditsOnlyAPaidPack()
	{
		MainMenuPage main = OpenMenu();
		ControlSystem cs = ControlSystem.SharedInstance();
		TopBar topBar = Object.FindObjectOfType<TopBar>();
		StorePage store = Tap<StorePage>(main.m_buttonGemsStore);
		Assert.Equal(new[] { false, true }, new[] { store.m_panelCoin.activeSelf, store.m_panelGems.activeSelf });
		Tap<MainMenuPage>(store.m_backButton);
		Tap<StorePage>(main.m_buttonCoinsStore);
		Assert.Equal(new[] { true, false }, new[] { store.m_panelCoin.activeSelf, store.m_panelGems.activeSelf });

		Engine.Reachability = NetworkReachability.NotReachable;
		UIAlert alert = Tap<UIAlert>(store.m_coinPack1Btn);
		Assert.Equal("unable to connect", alert.m_alertTitle.text);
		Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Tap<StorePage>(alert.m_okBtn);

		int coins = cs.GetTotalCoinsInLifetime(), gems = cs.GetTotalGemsInLifetime();
		Tap<StorePage>(store.m_coinPack2Btn); // the store answers unpaid
		Assert.Equal(coins, cs.GetTotalCoinsInLifetime());
		Assert.False(store.m_activitySpinner.activeSelf);

		IAP.PaidPurchases = 1;
		Tap<StorePage>(store.m_coinPack2Btn);
		IAP.PaidPurchases = 1;
		Tap<StorePage>(store.m_gemsPack2Btn);
		Assert.Equal(new[] { coins + 3000, gems + 15 }, new[] { cs.GetTotalCoinsInLifetime(), cs.GetTotalGemsInLifetime() });
		Assert.Equal(new[] { (coins + 3000).ToString(), (gems + 15).ToString() }, new[] { topBar.m_coinslabel.text, topBar.m_gemslabel.text });
		Assert.Equal(1, PlayerPrefs.GetInt("appinpur"));
		Assert.Equal(new[] { "Purchasecoinpack2", "Purchase gempack2" }, FlurryAndroid.LoggedEvents.GetRange(FlurryAndroid.LoggedEvents.Count - 2, 2));
		Assert.Equal("L" + cs.GetCurrentLevel(), FlurryAndroid.LoggedParameters[FlurryAndroid.LoggedEvents.Count - 1]["Level"]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CarrierBillingButtonShowsTheUnsupportedOperatorDialogElseCreditsOnlyABilledPayment()
	{
		StorePage store = Tap<StorePage>(OpenMenu().m_buttonCoinsStore);
		Tap<StorePage>(store.m_mobileButton);
		Assert.True(store.m_unsupportedMPDLG.activeSelf);
		Assert.Equal("Fortumo_Button_Tap", FlurryAndroid.LoggedEvents[FlurryAndroid.LoggedEvents.Count - 1]);
		Assert.Equal("Coins", FlurryAndroid.LoggedParameters[FlurryAndroid.LoggedEvents.Count - 1]["Taped"]);
		Input.Press(KeyCode.Escape); // back closes the dialog only
		Engine.Run(1f);
		Assert.False(store.m_unsupportedMPDLG.activeSelf);
		Assert.True(store.gameObject.activeSelf);

		// A supported operator: the coin panel's button pays for coins, the gem panel's for gems; only a billed payment counts.
		MainMenuPage main = OpenMenu();
		ControlSystem cs = ControlSystem.SharedInstance();
		int coins = cs.GetTotalCoinsInLifetime(), gems = cs.GetTotalGemsInLifetime();
		MpJVMBridge.OperatorSupported = true;
		store = Tap<StorePage>(main.m_buttonCoinsStore);
		Tap<StorePage>(store.m_mobileButton);
		Assert.False(store.m_unsupportedMPDLG.activeSelf);
		Assert.Equal(coins, cs.GetTotalCoinsInLifetime());
		Tap<MainMenuPage>(store.m_backButton);
		Tap<StorePage>(main.m_buttonGemsStore);
		MpJVMBridge.BilledCredits = 20;
		Tap<StorePage>(store.m_mobileButton);
		Assert.Equal(new[] { coins, gems + 20 }, new[] { cs.GetTotalCoinsInLifetime(), cs.GetTotalGemsInLifetime() });
		Assert.Equal(FlurryKeys.cEventName_MobilePaymentSuccess, FlurryAndroid.LoggedEvents[FlurryAndroid.LoggedEvents.Count - 1]);
		Assert.Equal("20", FlurryAndroid.LoggedParameters[FlurryAndroid.LoggedEvents.Count - 1]["Gems"]);
		Assert.Empty(Engine.Errors);
	}

	static Dictionary<string, object> SponsorConfiguration(int sponsorType, int skipCount, params object[] adOrder)
	{
		return new Dictionary<string, object> { { "ad_type", 5 }, { "skip_count", skipCount }, { "sponsor_type", sponsorType }, { "ad_order", new List<object>(adOrder) } };
	}

	// A checkpoint run (replaying the last one if its result is up) driven to its result screen as the race-end test drives
	// it; the ad calls are recorded from the run's start. Gives whether the screen's ad spinner showed as it opened; half a
	// second later the screen must be up and the spinner hidden.
	static bool ResultScreen()
	{
		GameObject screens = Object.FindObjectOfType<InGameUIController>().CheckPointMenuSystem;
		GameResultGetStatsCheckpoint result = screens.GetComponent<CheckPointResultMenuHandler>().checkPointResultMenuGO.GetComponent<GameResultGetStatsCheckpoint>();
		if (result.gameObject.activeSelf) result.uiBtn_Replay.gameObject.SendMessage("OnClick");
		RaceScene.Run(4f);
		AdMob.Calls.Clear();
		CBBinding.Calls.Clear();
		InMobiAndroid.Calls.Clear();
		screens.GetComponent<CheckPointUIHandler>().m_accelerationButton.SendMessage("OnPress", true);
		for (int i = 0; i < 1200 && !result.gameObject.activeSelf; i++) RaceScene.Run(1f / 30f);
		bool spinner = result.m_adloadindicator.activeSelf;
		RaceScene.Run(0.5f);
		Assert.Equal(new[] { true, false }, new[] { result.gameObject.activeSelf, result.m_adloadindicator.activeSelf });
		return spinner;
	}

	[Fact]
	public void SponsorConfigurationSetsTheSavedRotationAndEveryNthResultAsksTheSlotsNetwork()
	{
		string dataPath = Directory.CreateTempSubdirectory("store").FullName;
		GameServer.SponsorConfiguration = SponsorConfiguration(1, 2, 5, 3, 4);
		RaceTests.Race(GameMode.kGameModeCheckPoint, 0, ControlType.kControlTouch, dataPath: dataPath);
		Assert.True(ResultScreen()); // AdMob's slot: the spinner shows until AdMob answers
		Assert.Contains("5 3 4 0 0 0 0 0 0 0", File.ReadAllText(Path.Combine(dataPath, "AdDistribution.txt")));
		Assert.Empty(AdMob.Calls);
		Assert.True(ResultScreen());
		Assert.Equal(new[] { "requestInterstital", "requestInterstital" }, AdMob.Calls); // loaded at the run's end, asked for on the screen
		Engine.Pause(true);

		// Next launch: the rotation goes on from the saved slot, Chartboost's.
		RaceTests.Race(GameMode.kGameModeCheckPoint, 0, ControlType.kControlTouch, dataPath: dataPath);
		Assert.False(ResultScreen());
		Assert.False(ResultScreen());
		Assert.Empty(AdMob.Calls);
		Assert.Equal(new[] { "hasCachedInterstitial Default", "cacheInterstitial Default", "hasCachedInterstitial Default" }, CBBinding.Calls);

		// After a purchase no ad is loaded or asked for.
		PlayerPrefs.SetInt("appinpur", 1);
		ResultScreen();
		ResultScreen();
		Assert.Empty(AdMob.Calls);
		Assert.Empty(CBBinding.Calls);
		Assert.Empty(InMobiAndroid.Calls);
		Assert.All(Engine.Errors, error => Assert.Equal("CheckPoint", error)); // the analytics wrapper logs each end as an error
	}

	[Fact]
	public void RotationPausedAfterItsTenthSlotGoesOnFromTheFirstOnTheNextLaunch()
	{
		string dataPath = Directory.CreateTempSubdirectory("store").FullName;
		GameServer.SponsorConfiguration = SponsorConfiguration(1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 5);
		RaceTests.Race(GameMode.kGameModeCheckPoint, 0, ControlType.kControlTouch, dataPath: dataPath);
		ResultScreen(); // the rotation passes the empty slots to the tenth, AdMob's
		Assert.Equal(new[] { "requestInterstital" }, AdMob.Calls);
		Engine.Pause(true);

		RaceTests.Race(GameMode.kGameModeCheckPoint, 0, ControlType.kControlTouch, dataPath: dataPath);
		ResultScreen();
		Assert.Equal(new[] { "requestInterstital" }, AdMob.Calls);
		Assert.All(Engine.Errors, error => Assert.Equal("CheckPoint", error));
	}

	[Fact]
	public void SponsorLogoOnTheMainMenuFollowsTheSponsorTypeTheServerSaidBefore()
	{
		string dataPath = Directory.CreateTempSubdirectory("store").FullName;
		GameServer.SponsorConfiguration = SponsorConfiguration(0, 3);
		OpenMenu(dataPath);
		GameServer.SponsorConfiguration = SponsorConfiguration(1, 3);
		Assert.False(Logo(OpenMenu(dataPath)).enabled);
		Assert.True(Logo(OpenMenu(dataPath)).enabled);
		Assert.Empty(Engine.Errors);
	}

	static Renderer Logo(MainMenuPage main) { return main.transform.Find("SponsorLogo").renderer; }
}
