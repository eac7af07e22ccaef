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
	static string NewWorld(string dataPath = null)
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
		return Engine.PersistentDataPath;
	}

	// The menu scene with its store page, opened on the main menu.
	static MainMenuPage OpenMenu()
	{
		NewWorld();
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
		Dictionary<string, object> configuration = new Dictionary<string, object> { { "ad_type", 5 }, { "skip_count", skipCount }, { "sponsor_type", sponsorType } };
		if (adOrder.Length > 0) configuration["ad_order"] = new List<object>(adOrder);
		return configuration;
	}

	// A result screen as the checkpoint result (GameResultGetStatsCheckpoint) enters it: the spinner shows while the
	// current slot is AdMob's and hides once AdMob stops checking. Gives whether it still shows a few frames later.
	static bool ResultScreen()
	{
		bool spinner = AdsInterface.SharedInstance().CanShowAd(eAdsType.AdMob);
		AdsInterface.SharedInstance().GameStateChanged(eGameState.ResultScreen);
		Engine.Frames(3);
		return spinner && AdMobiManager.isCheckingForAdMobShow;
	}

	[Fact]
	public void SponsorConfigurationSetsTheSavedRotationAndEveryNthResultAsksTheSlotsNetwork()
	{
		string dataPath = NewWorld();
		GameServer.SponsorConfiguration = SponsorConfiguration(1, 2, 5, 3, 4);
		AdsInterface.SharedInstance();
		Engine.Frames(2);
		Assert.Contains("5 3 4 0 0 0 0 0 0 0", File.ReadAllText(Path.Combine(dataPath, "AdDistribution.txt")));

		Assert.False(ResultScreen());
		Assert.Empty(AdMob.Calls);
		Assert.False(ResultScreen());
		Assert.Equal(new[] { "requestInterstital" }, AdMob.Calls);
		Engine.Pause(true);

		// Next launch: the rotation goes on from the saved slot, Chartboost's.
		NewWorld(dataPath);
		AdsInterface.SharedInstance();
		Engine.Frames(2);
		ResultScreen();
		ResultScreen();
		Assert.Empty(AdMob.Calls);
		Assert.Contains("hasCachedInterstitial Default", CBBinding.Calls);
		Assert.DoesNotContain("showInterstitial Default", CBBinding.Calls);

		// After a purchase no ad is asked for.
		PlayerPrefs.SetInt("appinpur", 1);
		CBBinding.Calls.Clear();
		for (int i = 0; i < 4; i++) ResultScreen();
		AdsInterface.SharedInstance().LoadInterstitial();
		Assert.Empty(AdMob.Calls);
		Assert.Empty(CBBinding.Calls);
		Assert.Empty(InMobiAndroid.Calls.FindAll(c => c != "initialize"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SponsorLogoFollowsTheSponsorTypeAndTheRewardPaysOnce()
	{
		NewWorld();
		GameServer.SponsorConfiguration = SponsorConfiguration(0, 3); // no rotation given
		GameObject logo = new GameObject("SponsorLogo");
		logo.AddComponent<MeshRenderer>();
		logo.AddComponent<Sponsor>();
		Assert.True(logo.renderer.enabled); // sponsored until the server says otherwise
		Engine.Frames(2);
		logo.SetActive(false);
		logo.SetActive(true);
		Assert.False(logo.renderer.enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("sponsor_type"));

		Engine.Prefab("HappyNewYearUI", go => { });
		ControlSystem cs = ControlSystem.SharedInstance();
		int coins = cs.GetTotalCoinsInLifetime();
		SonyReward reward = new GameObject("SonyReward").AddComponent<SonyReward>();
		reward.m_rewardCoinsBtn = new GameObject("OK");
		reward.m_rewardCoinsBtn.transform.parent = reward.transform;
		Engine.Frames(1);
		for (int i = 0; i < 2; i++)
			if (reward.m_rewardCoinsBtn.activeInHierarchy) reward.m_rewardCoinsBtn.SendMessage("OnClick");
		Assert.Equal(coins + 100, cs.GetTotalCoinsInLifetime());
		Assert.NotNull(GameObject.Find("HappyNewYearUI(Clone)"));
		Assert.Empty(Engine.Errors);
	}
}
