using System.Collections.Generic;
using System.IO;
using Chartboost;
using mp;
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
		return Engine.PersistentDataPath;
	}

	static Dictionary<string, object> SponsorConfiguration(int sponsorType, int skipCount, params object[] adOrder)
	{
		return new Dictionary<string, object> { { "ad_type", 5 }, { "skip_count", skipCount }, { "sponsor_type", sponsorType }, { "ad_order", new List<object>(adOrder) } };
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
		GameServer.SponsorConfiguration = SponsorConfiguration(0, 3, 5);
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

	[Fact]
	public void CarrierBillingCreditsOnlyABilledPayment()
	{
		NewWorld();
		ControlSystem cs = ControlSystem.SharedInstance();
		MpJVMBridge.OperatorSupported = true;
		FortumoInAppInterface fortumo = FortumoInAppInterface.SharedInstance();
		MpJVMBridge.OperatorSupported = false;
		Assert.True(fortumo.isOperatorSupportCoins);
		int coins = cs.GetTotalCoinsInLifetime(), gems = cs.GetTotalGemsInLifetime();

		fortumo.PurchaseCoins();
		Engine.Frames(2);
		Assert.Equal(coins, cs.GetTotalCoinsInLifetime());

		MpJVMBridge.BilledCredits = 20;
		fortumo.PurchaseGems();
		Engine.Frames(2);
		Assert.Equal(new[] { coins, gems + 20 }, new[] { cs.GetTotalCoinsInLifetime(), cs.GetTotalGemsInLifetime() });
		Assert.Equal(FlurryKeys.cEventName_MobilePaymentSuccess, Assert.Single(FlurryAndroid.LoggedEvents));
		Assert.Equal("20", FlurryAndroid.LoggedParameters[0]["Gems"]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RaceResultEventsReachFlurryWithTheirParameters()
	{
		NewWorld();
		// As InGameUIController logs a finished checkpoint run and a finished objective.
		FlurryInterface.FlurryDict.Clear();
		FlurryInterface.FlurryDict.Add("CheckPointNo", "3");
		FlurryInterface.FlurryDict.Add("coins", FlurryInterface.SharedInstance.GetRange(7));
		FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.CheckPoint, FlurryInterface.FlurryDict);
		FlurryInterface.FlurryDict.Clear();
		FlurryInterface.FlurryDict.Add("Level2", "COLLECT 50 COINS");
		FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.ObjectiveBreakUp, FlurryInterface.FlurryDict);

		Assert.Equal(new[] { "Race: Checkpoint3", "ObjectiveBreakUp" }, FlurryAndroid.LoggedEvents);
		Assert.Equal(new Dictionary<string, string> { { "coins", "5 to 10" } }, FlurryAndroid.LoggedParameters[0]);
		Assert.Equal("COLLECT 50 COINS", FlurryAndroid.LoggedParameters[1]["Level2"]);
	}
}
