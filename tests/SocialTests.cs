using System.Collections.Generic;
using System.IO;
using Facebook;
using UnityEngine;
using Xunit;

public class SocialTests
{
	// Signs in as `me` and loads the friends and both challenge lists, as the challenge page does.
	static ChallengeFriendManager Fetch(FacebookUser me, FacebookUser friend)
	{
		FacebookService.User = me;
		FacebookService.Friends = new List<FacebookUser> { friend };
		ChallengeFriendManager manager = ChallengeFriendManager.SharedInstance();
		manager.GetChallangeData(true);
		Engine.Run(1.5f);
		manager.GetSendChallanges();
		Engine.Run(1f);
		return manager;
	}

	[Fact]
	public void SentChallengeIsAcceptedAndTalliedOnBothSides()
	{
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "social-" + Path.GetRandomFileName());
		FacebookService.IsLoggedIn = false;
		FacebookUser sender = new FacebookUser("2001", "Sender", 0), friend = new FacebookUser("2002", "Friend", 0);

		ChallengeFriendManager manager = Fetch(sender, friend);
		manager.currentChallangeMode = eChallengeMode.eChallengeMode_Send;
		manager.challangingFBID = friend.m_id;
		manager.myScore = 500;
		manager.OnGameComplete();
		Engine.Run(1f);

		// The friend's badge and received list show the challenge.
		FacebookService.User = friend;
		manager.CheckForAcceptChallanges(false);
		Engine.Run(1f);
		Assert.Equal(1, ChallengeFriendManager.m_noAcceptableChallanges);
		Fetch(friend, sender);
		Assert.Equal(500, Assert.Single(manager.acceptRequestList).challengeScore);

		// The friend beats it: a win for the friend, a loss for the sender.
		manager.currentChallangeMode = eChallengeMode.eChallengeMode_Accept;
		manager.acceptingChallangeEntryIndex = 0;
		manager.myScore = 700;
		manager.OnGameComplete();
		Engine.Run(1f);
		Assert.Equal(new[] { 1, 0, 0 }, new[] { manager.totalGamesWon, manager.totalGamesLost, ChallengeFriendManager.m_noAcceptableChallanges });

		Fetch(sender, friend);
		ChallengeData sent = manager.sendingDict[friend.m_id];
		Assert.Equal(eChallengeGameState.eChallengeGameState_Over, sent.gameState);
		Assert.Equal(eLastGameState.eLastGameState_Lost, sent.lastGameState);
		Assert.Equal(new[] { 0, 1 }, new[] { manager.totalGamesWon, manager.totalGamesLost });

		Fetch(friend, sender);
		Assert.Equal(new[] { 1, 0 }, new[] { manager.totalGamesWon, manager.totalGamesLost });
		Assert.Empty(Engine.Errors);
	}
}
