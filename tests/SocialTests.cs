/*
 * Tests Facebook friend challenges, sharing and leaderboards against fake Facebook, Twitter and
 * game-server services that the tests fill and read back. NewWorld resets the engine and those
 * services' static state. SignIn makes a user current with a friend list. Play stores a challenge
 * sent or accepted by one user, by setting the ChallengeFriendManager fields that the result page
 * sets and calling OnGameComplete. The tests then open menu pages with Tap and Shown, run a
 * challenge race with Race, and assert on the grid cells, labels and counters that result. Every
 * helper advances engine time after acting, so the pages and service replies can settle before the
 * next step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Facebook;
using Twitter;
using UIConstants;
using UnityEngine;
using Xunit;

/// <summary>Friend challenges, sharing and leaderboards, from the "UI" scene as the example builds it.</summary>
public class SocialTests
{
	/// <summary>
	/// Both users start at score 0; the leaderboard test builds its own friends with scores.
	/// </summary>
	readonly FacebookUser m_me = new FacebookUser("2001", "Mia", 0), m_friend = new FacebookUser("2002", "Finn", 0);

	/// <summary>
	/// Resets everything shared between tests: the engine, a new save folder, the manager's static
	/// counter and the fake services' logins, posts, invites, tweets and server scores.
	/// </summary>
	static void NewWorld()
	{
		Engine.Reset();
		Engine.PersistentDataPath = Directory.CreateTempSubdirectory("social").FullName;
		ChallengeFriendManager.m_noAcceptableChallanges = 0;
		FacebookService.IsLoggedIn = true;
		FacebookService.Posts.Clear();
		FacebookService.Invites = 0;
		TwitterService.IsLoggedIn = false;
		TwitterService.Tweets.Clear();
		GameServer.Scores.Clear();
		UIScene.Register();
		RaceScene.Register();
	}

	static void SignIn(FacebookUser user, params FacebookUser[] friends)
	{
		FacebookService.User = user;
		FacebookService.Friends = new List<FacebookUser>(friends);
		// Loads the signed-in user's details into the game, passing no callback.
		FacebookInterface.SharedInstance().getMyDetails(null);
	}

	/// <summary>The manager loads the friends and the challenges received, as the challenge page has it do.</summary>
	static ChallengeFriendManager Fetch(FacebookUser user, FacebookUser friend)
	{
		SignIn(user, friend);
		ChallengeFriendManager manager = ChallengeFriendManager.SharedInstance();
		// The challenge data is fetched again, and the 1.5 s run lets the replies arrive before
		// the manager is returned.
		manager.GetChallangeData(true);
		Engine.Run(1.5f);
		return manager;
	}

	/// <summary>'from' challenges 'to', or accepts the challenge 'to' sent, with a score, as the result page has it done.</summary>
	static void Play(FacebookUser from, FacebookUser to, eChallengeMode mode, int score)
	{
		// Fetching first signs in as 'from', so the stored challenge is recorded under that user.
		ChallengeFriendManager manager = Fetch(from, to);
		manager.currentChallangeMode = mode;
		manager.challangingFBID = to.m_id;
		// Entry 0 is the first challenge in the received list, the one Play's accept case answers.
		manager.acceptingChallangeEntryIndex = 0;
		manager.myScore = score;
		manager.OnGameComplete();
		Engine.Run(1f);
	}

	static MainMenuPage OpenMenu()
	{
		Engine.LoadScene("UI");
		Engine.Run(1f);
		return Shown<MainMenuPage>();
	}

	static FacebookFriendChallenge OpenChallenges(MainMenuPage main)
	{
		Tap(main.m_buttonChallenge);
		Engine.Run(2f);
		return Shown<FacebookFriendChallenge>();
	}

	/// <summary>The page of that type on screen (the game's errors tell why when it is not).</summary>
	static T Shown<T>() where T : UIPageBase
	{
		T page = UnityEngine.Object.FindObjectOfType<T>();
		// On failure, the message includes every engine error logged so far.
		Assert.True(page != null, typeof(T).Name + " not shown. " + string.Join("\n", Engine.Errors));
		return page;
	}

	static void Tap(GameObject button)
	{
		button.SendMessage("OnClick");
		Engine.Run(1f);
	}

	static string[] Names(GameObject grid)
	{
		// The names of all challenge cells under the grid, in child order, for comparing lists of
		// friends.
		return Array.ConvertAll(grid.GetComponentsInChildren<ChallengeFriendGridCell>(), cell => cell.m_nameLabel.text);
	}

	/// <summary>
	/// The challenge race: the test's score (40 coins and the bonus that makes it up) is scored during the countdown, then the
	/// ski is hit as it starts and the save-me offer runs out; the race's end takes the score into the challenge and opens
	/// the menu's result page.
	/// </summary>
	static FacebookSendChallengeResultPage Race(int score)
	{
		ControlSystem cs = ControlSystem.SharedInstance();
		Assert.Equal(GameMode.kGameModeChallenge, cs.Mode);
		// With 40 coins worth 36 points at level 1, the bonus makes up the rest: a score of 700
		// needs a bonus of 664.
		cs.UpdateSessionCoins(40); // 36 of the score, at level 1
		cs.AddBonusScore(score - 36);
		GameObject countdown = UnityEngine.Object.FindObjectOfType<CommonScreenHandler>().countdownScreen.GetComponentInChildren<UILabel>().gameObject;
		while (countdown.activeSelf) Engine.Step();
		JetSki.instance.Kill();
		// Five seconds lets the save-me offer expire and the result page open.
		Engine.Run(5f);
		return Shown<FacebookSendChallengeResultPage>();
	}

	[Fact]
	public void ChallengePageSignsInThenListsFriendsAndChallengesReceivedOrOffersInvites()
	{
		NewWorld();
		FacebookUser other = new FacebookUser("2003", "Olga", 0);
		// Finn's challenge to Mia, worth 500, is stored before Mia uses the menu.
		Play(m_friend, m_me, eChallengeMode.eChallengeMode_Send, 500);
		SignIn(m_me, m_friend, other);
		// Logging out makes the challenge page open with its login alert.
		FacebookService.IsLoggedIn = false;
		MainMenuPage main = OpenMenu();

		FacebookFriendChallenge page = OpenChallenges(main);
		Assert.True(page.m_facebookLogInAlertGO.activeSelf);
		Tap(page.m_facebookLogInAlertGO.transform.Find("LoginButton").gameObject);
		Engine.Run(2f);
		Assert.True(FacebookService.IsLoggedIn);
		Assert.False(page.m_facebookLogInAlertGO.activeSelf);
		// Every friend can be challenged, but only Finn has sent a challenge to accept.
		Assert.Equal(new[] { "Finn", "Olga" }, Names(page.m_sendFriendGrid));
		Assert.Equal(new[] { "Finn" }, Names(page.m_acceptFriendGrid));
		Assert.False(page.m_noChallangesRecived.activeSelf);
		Assert.False(page.m_boatloadingSendChallenge.activeSelf || page.m_boatloadingAcceptChallenge.activeSelf);

		// Without friends the invite alert opens; Yes invites them and goes back to the main menu.
		Input.Press(KeyCode.Escape);
		Engine.Run(1f);
		// With the friend list emptied, the challenge button opens the invite alert instead of the
		// page.
		FacebookService.Friends.Clear();
		Tap(Shown<MainMenuPage>().m_buttonChallenge);
		Engine.Run(2f);
		sendchallengefrdAlart invite = Shown<sendchallengefrdAlart>();
		Tap(invite.m_buttonYes);
		Assert.Equal(1, FacebookService.Invites);
		Shown<MainMenuPage>();
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SendingAChallengeRacesAndStoresItOnYesOrRacesAgainOnNo()
	{
		NewWorld();
		SignIn(m_me, m_friend);
		FacebookFriendChallenge page = OpenChallenges(OpenMenu());
		Tap(page.m_sendFriendGrid.GetComponentInChildren<ChallengeFriendGridCell>().m_playBtn);
		FacebookSendChallenge race = Shown<FacebookSendChallenge>();
		// The acceptor has not raced yet, so "yet to play" shows in place of a score.
		Assert.Equal(new[] { "Mia", "Finn", "yet to play" }, new[] { race.m_requestSenderCell.m_nameLabel.text, race.m_requestAcceptorCell.m_nameLabel.text, race.m_requestAcceptorCell.m_playLabel.text });

		Tap(race.m_buttonRace);
		FacebookSendChallengeResultPage result = Race(700);
		Assert.Equal("your score: 700", result.m_facebookResultAlertGO.GetComponent<FacebookResultAlert>().m_scoreLabel.text);
		Assert.Equal("  SCORE 700", result.m_requestSenderCell.m_scoreLabel.text);
		// No discards the 700 and returns to the race page for another try.
		Tap(result.m_facebookResultAlertGO.transform.Find("No").gameObject);

		Tap(Shown<FacebookSendChallenge>().m_buttonRace);
		result = Race(900);
		Tap(result.m_facebookResultAlertGO.transform.Find("Yes").gameObject);
		Assert.Equal("challenge sent", result.m_gameStateLabel.text);

		// The list shows it sent; the friend receives one challenge, of 900.
		Tap(result.m_backButton);
		page = OpenChallenges(Shown<MainMenuPage>());
		ChallengeFriendGridCell sent = page.m_sendFriendGrid.GetComponentInChildren<ChallengeFriendGridCell>();
		Assert.True(sent.m_challnegeSentText.activeSelf);
		Assert.False(sent.m_playBtn.activeSelf);
		// The friend receives a single challenge, worth the 900 that was sent; the discarded 700
		// is not kept.
		Assert.Equal(900, Assert.Single(Fetch(m_friend, m_me).acceptRequestList).challengeScore);
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(700, "YOU WON", 1, 0)]
	[InlineData(300, "YOU LOST", 0, 1)]
	[InlineData(500, "DRAW", 0, 0)]
	public void AcceptingAChallengeRacesAgainstTheChallengersScore(int score, string outcome, int won, int lost)
	{
		NewWorld();
		Play(m_friend, m_me, eChallengeMode.eChallengeMode_Send, 500);
		SignIn(m_me, m_friend);
		Tap(OpenChallenges(OpenMenu()).m_acceptFriendGrid.GetComponentInChildren<ChallengeFriendGridCell>().gameObject);
		FacebookSendChallenge race = Shown<FacebookSendChallenge>();
		Assert.Equal(new[] { "Finn", "  score 500" }, new[] { race.m_requestSenderCell.m_nameLabel.text, race.m_requestSenderCell.m_scoreLabel.text });

		ControlSystem cs = ControlSystem.SharedInstance();
		int coins = cs.GetTotalCoinsInLifetime(), games = cs.GetTotalGamesPlayed();
		Tap(race.m_buttonRace);
		FacebookSendChallengeResultPage result = Race(score);
		Assert.Equal(outcome, result.m_gameStateLabel.text);
		// The share button shows only after a win.
		Assert.Equal(won == 1, result.m_fbShareGO.activeSelf);
		Tap(result.m_backButton);
		Assert.Equal(new[] { won, lost }, new[] { ChallengeFriendManager.GlobalRef.totalGamesWon, ChallengeFriendManager.GlobalRef.totalGamesLost });
		Assert.Equal(new[] { coins + 40, games + 1 }, new[] { cs.GetTotalCoinsInLifetime(), cs.GetTotalGamesPlayed() }); // the race counted once

		// The challenge is over: no longer received, and the totals, read back from the store, reach the profile.
		FacebookFriendChallenge page = OpenChallenges(Shown<MainMenuPage>());
		// Once answered, the challenge leaves the received list.
		Assert.True(page.m_noChallangesRecived.activeSelf);
		Tap(page.m_backButton);
		Tap(Shown<MainMenuPage>().m_buttonProfile);
		ChallangeModeProfile profile = Shown<ProfilePage>().GetComponentInChildren<ChallangeModeProfile>();
		Assert.Equal("Total Number of Challenges Won - " + won, profile.m_totalWonLabel.text);
		Assert.Equal("Total Number of Challenges Lost - " + lost, profile.m_totalLostLabel.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ChallengesReceivedByTheLastPlayerAreNotListedForTheNext()
	{
		NewWorld();
		Play(m_friend, m_me, eChallengeMode.eChallengeMode_Send, 500);
		// Signing in with no friends lists Finn's challenge, but the empty friend list opens the
		// invite alert, which No then dismisses.
		SignIn(m_me); // Finn's challenge is listed, then, with no friends, the invite alert opens
		Tap(OpenMenu().m_buttonChallenge);
		Engine.Run(2f);
		Tap(Shown<sendchallengefrdAlart>().m_buttonNo);

		SignIn(new FacebookUser("2003", "Olga", 0), m_friend); // another player on the device, with none received
		FacebookFriendChallenge page = OpenChallenges(Shown<MainMenuPage>());
		Assert.True(page.m_noChallangesRecived.activeSelf);
		// The challenge was sent to Mia, so Olga's received list is empty.
		Assert.Empty(Names(page.m_acceptFriendGrid));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HistoryShowsTheRecordAgainstAFriendAndSharesAWin()
	{
		NewWorld();
		// Mia challenges Finn at 500 and Finn answers with 300, so the record stands as one win
		// for Mia.
		Play(m_me, m_friend, eChallengeMode.eChallengeMode_Send, 500);
		Play(m_friend, m_me, eChallengeMode.eChallengeMode_Accept, 300);
		SignIn(m_me, m_friend);
		FacebookFriendChallenge page = OpenChallenges(OpenMenu());
		ChallengeFriendGridCell cell = page.m_sendFriendGrid.GetComponentInChildren<ChallengeFriendGridCell>();
		Assert.Equal("challenge sent: won", cell.m_lastSessionLabel.text);

		Tap(cell.transform.Find("HistoryButton").gameObject);
		FacebookHistoryAlert history = page.m_historyPageRef.GetComponent<FacebookHistoryAlert>();
		Assert.True(history.gameObject.activeSelf);
		Assert.Equal(new[] { "total won sessions: 1", "total lost sessions: 0" }, new[] { history.m_gamesWonLabel.text, history.m_gamesLostLabel.text });
		Tap(cell.m_playBtn); // behind the open popup: ignored
		Assert.Null(UnityEngine.Object.FindObjectOfType<FacebookSendChallenge>());
		Tap(history.m_fbShareGO);
		Tap(history.m_twitterShareGO);
		string message = Assert.Single(FacebookService.Posts);
		// The post names Finn's 300 and Mia's unbeaten 500, and the tweet carries the same text.
		Assert.Matches("^Finn scored 300 .* unbeaten with 500 ", message);
		Assert.Equal(message, Assert.Single(TwitterService.Tweets));
		Assert.True(history.m_fbPostedTextGO.activeSelf && history.m_twitterPostedTextGO.activeSelf);

		Tap(history.GetComponentInChildren<FacebookHistoryAlertOK>().gameObject);
		Assert.False(history.gameObject.activeSelf);

		// Challenged again, the pair's document is updated, not added to.
		string id = ChallengeFriendManager.SharedInstance().sendingDict[m_friend.m_id].documentID;
		Tap(cell.m_playBtn);
		Tap(Shown<FacebookSendChallenge>().m_buttonRace);
		Tap(Race(800).m_facebookResultAlertGO.transform.Find("Yes").gameObject);
		ChallengeData again = Assert.Single(Fetch(m_friend, m_me).acceptRequestList);
		Assert.Equal(new object[] { id, 800 }, new object[] { again.documentID, again.challengeScore });
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RaceResultIsSharedFromTheResultScreen()
	{
		NewWorld();
		// Starting logged out shows that the share button signs in first.
		FacebookService.IsLoggedIn = false;
		RaceTests.Race(GameMode.kGameModeEndless);
		RaceScene.Run(6f);
		JetSki.instance.Kill();
		RaceScene.Run(4.5f);
		// OK on the objective panel leads on to the result menu that holds the share buttons.
		Tap(UnityEngine.Object.FindObjectOfType<ObjectiveCompletePanel>().transform.Find("OK").gameObject);
		GameObject screen = UnityEngine.Object.FindObjectOfType<GameResultMenuHandler>().gameResultMenuGO;
		ShareGameStates share = screen.GetComponent<ShareGameStates>();
		string score = ControlSystem.SharedInstance().GetSessionScore().ToString();

		// Signed in on the way, then posted.
		Tap(screen.transform.Find("FacebookBtnClick").gameObject);
		Assert.True(FacebookService.IsLoggedIn);
		Assert.Contains(score, Assert.Single(FacebookService.Posts));
		Assert.True(share.fb_Posted_EndlessMode.gameObject.activeSelf);
		Tap(share.m_twitterEndlessBtn); // tweets a second later, the game paused
		Engine.Run(0.5f);
		Assert.Contains(score, Assert.Single(TwitterService.Tweets));
		Assert.True(share.twitter_Posted_EndlessMode.gameObject.activeSelf);

		// Offline, sharing shows the connection failure, which its OK closes.
		Engine.Reachability = NetworkReachability.NotReachable;
		Tap(screen.transform.Find("FacebookBtnClick").gameObject);
		Assert.True(share.m_internetConnectionnFailScreen.activeSelf);
		Tap(share.m_internetConnectionnFailScreen.transform.Find("OK").gameObject);
		Assert.False(share.m_internetConnectionnFailScreen.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MainMenuBadgeBlinksWhileChallengesWait()
	{
		NewWorld();
		Play(m_friend, m_me, eChallengeMode.eChallengeMode_Send, 500);
		SignIn(m_me, m_friend);
		AcceptChallengeIndicator badge = OpenMenu().m_buttonChallenge.GetComponent<AcceptChallengeIndicator>();
		Engine.Run(1f);
		Assert.True(badge.m_indicatorGO.activeSelf);
		UISprite sprite = badge.m_indicatorGO.GetComponent<UISprite>();
		HashSet<bool> seen = new HashSet<bool>();
		// Over 45 frames the sprite is seen both enabled and disabled, which is the blink.
		for (int i = 0; i < 45; i++)
		{
			Engine.Step();
			seen.Add(sprite.enabled);
		}
		Assert.Equal(2, seen.Count);

		// When Mia accepts Finn's challenge, nothing is left waiting and the badge hides.
		Play(m_me, m_friend, eChallengeMode.eChallengeMode_Accept, 700);
		Assert.False(badge.m_indicatorGO.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeaderboardsListFriendsDailyAndGlobalScoresWithThePlayersOwnRow()
	{
		NewWorld();
		SignIn(m_me, new FacebookUser("2002", "Finn", 12000), new FacebookUser("2003", "Olga", 8000));
		// The server row stores the name in Base64 and today's UTC date, so Ann appears on the
		// global list and can also qualify for the daily one.
		GameServer.Scores.Add(new Dictionary<string, object> { { "id", "9" }, { "name", Base64("Ann") }, { "score", 9000L }, { "date", DateTime.UtcNow.ToString("yyyy-MM-dd") } });
		RaceTests.Race(GameMode.kGameModeEndless);
		RaceScene.Run(6f);
		JetSki.instance.Kill();
		RaceScene.Run(4.5f);
		Tap(UnityEngine.Object.FindObjectOfType<ObjectiveCompletePanel>().transform.Find("OK").gameObject);
		// The player's own row ends with her name and lifetime best, whatever rank it is given.
		string best = " Mia " + ControlSystem.SharedInstance().GetHighestScoreInLifetime();
		UIScene.Register();
		Tap(UnityEngine.Object.FindObjectOfType<GameResultMenuHandler>().gameResultMenuGO.transform.Find("Home").gameObject);

		Tap(Shown<MainMenuPage>().m_buttonLeaderboard);
		LeaderBoardFriends friends = Shown<LeaderBoardFriends>();
		// Friends are ranked by score: 12000 and 8000 come ahead of Mia's best from the one short
		// race.
		Assert.Equal(new[] { "1 Finn 12000", "2 Olga 8000", "3" + best }, Rows(friends));
		Tap(friends.m_buttonGlobal);
		LeaderBoardGlobal global = Shown<LeaderBoardGlobal>();
		Assert.Contains(Rows(global), row => row.EndsWith(" Ann 9000"));
		Assert.EndsWith(best, Row(global.m_myScoreViewGO));
		Tap(global.m_buttonDaily);
		Assert.Contains(Rows(Shown<LeaderBoardDaily>()), row => row.EndsWith(best));
		FacebookService.Friends.RemoveAt(1); // one friend fewer: the next list is a row shorter
		Tap(Shown<LeaderBoardDaily>().m_buttonFriend);
		Assert.Equal(new[] { "1 Finn 12000", "2" + best }, Rows(friends));

		// Offline: the alert instead.
		Engine.Reachability = NetworkReachability.NotReachable;
		Tap(OpenMenu().m_buttonLeaderboard);
		Assert.Equal("unable to connect", Shown<UIAlert>().m_alertTitle.text);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Encodes the text as UTF-8 and then Base64, matching how the server rows store names.
	/// </summary>
	static string Base64(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	static string Row(GameObject row)
	{
		LeaderBoardUserRankView view = row.GetComponent<LeaderBoardUserRankView>();
		// A row reads as rank, name and score separated by single spaces, as in "1 Finn 12000".
		return view.m_rankLabel.text + " " + view.m_nameLabel.text + " " + view.m_scoreLabel.text;
	}

	static string[] Rows(LeaderBoard page)
	{
		// Only rows that exist and are active are counted, in list order, so hidden spare rows
		// drop out.
		return page.m_gridElementList.FindAll(row => row != null && row.activeSelf).ConvertAll(Row).ToArray();
	}
}
