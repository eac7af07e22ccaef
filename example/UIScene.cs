using System;
using System.Collections.Generic;
using UnityEngine;
using UIConstants;

/// <summary>
/// The menu scene "UI" as the game loads it, built from code: the UI root with its screen anchors, the title strip, the
/// top bar, the UI handler, every menu page (each hides itself in Init; the main menu holds the sponsor's logo) and, last, MenuController, so that the pages have
/// registered before it opens the first one. Empty references are blank placeholders.
/// </summary>
public static class UIScene
{
	/// <summary>
	/// Registers the scene and the prefabs it loads. Each of 'morePages' builds further pages under the UI root (a page
	/// that another part of the game brings, e.g. the store or the challenges), before MenuController is added.
	/// </summary>
	public static void Register(params Action<Transform>[] morePages)
	{
		Engine.RegisterScene("UI", () => Build(morePages));
		Engine.Prefab("Prefabs/CheckPoint/ChallengeCell", cell =>
		{
			CheckPointCell checkPointCell = SceneKit.Fill(cell.AddComponent<CheckPointCell>());
			for (int i = 0; i < 3; i++) checkPointCell.m_stars.Add(SceneKit.Make<UISprite>("Star" + i, cell.transform));
		});
		s_sendCell = Engine.Prefab("Prefabs/Challenge/SendChallengeCell", cell => ChallengeCell(cell, eChallengeMode.eChallengeMode_Send));
		s_acceptCell = Engine.Prefab("Prefabs/Challenge/AcceptChallengeCell", cell => ChallengeCell(cell, eChallengeMode.eChallengeMode_Accept));
	}

	static void Build(Action<Transform>[] morePages)
	{
		Transform root = SceneKit.Make("UI Root", null, typeof(UIPanel)).transform;
		GameObject[] anchors = new GameObject[9];
		foreach (UIAnchor.Side side in Enum.GetValues(typeof(UIAnchor.Side)))
			anchors[(int)side] = SceneKit.Make("Anchor" + side, root, typeof(UIAnchor));
		anchors[(int)UIAnchor.Side.Right].transform.localPosition = new Vector3(Screen.width / 2, 0, 0);

		MainStrip strip = SceneKit.Fill(SceneKit.Make("MainStrip", root, typeof(UIPanel), typeof(TweenAlpha), typeof(MainStrip)).GetComponent<MainStrip>());
		strip.m_scaleSpeed = 1000f; // a few pixels of height a frame
		TweenAlpha fade = strip.GetComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.enabled = false;
		SceneKit.Fill(SceneKit.Make<TopBar>("TopBar", root));
		SceneKit.Make<UIHandler>("UIHandler", root);

		MainMenuPage main = Page<MainMenuPage>(root, eMainStripTypes.MST_DISABLE);
		SceneKit.Make("SponsorLogo", main.transform, typeof(MeshRenderer), typeof(Sponsor));
		Page<OptionsPage>(root, eMainStripTypes.MST_LARGE_CENTER);

		AboutPage about = Page<AboutPage>(root, eMainStripTypes.MST_LARGE_CENTER);
		about.m_panel = ScrollPanel(about.transform);
		about.m_scrollview = about.m_panel.GetComponent<UIScrollView>();
		about.m_aboutlevel = SceneKit.Make("AboutText", about.m_panel.transform, typeof(UILabel), typeof(AboutTextPageHandler)).GetComponent<UILabel>();
		SceneKit.Make("CreditsText", Page<Creditpage>(root, eMainStripTypes.MST_LARGE_CENTER).transform, typeof(UILabel), typeof(CreditTextpagehandler));

		ProfilePage profile = Page<ProfilePage>(root, eMainStripTypes.MST_LARGE_CENTER);
		GameObject challengeStats = SceneKit.Make("ChallengeStats", profile.m_scrollView.transform);
		challengeStats.SetActive(false); // its OnEnable reads the labels
		SceneKit.Fill(challengeStats.AddComponent<ChallangeModeProfile>());
		challengeStats.SetActive(true);
		States stats = Page<States>(root, eMainStripTypes.MST_LARGE_CENTER);
		stats.m_stars.AddRange(Objects(stats.transform, "Star", 4));

		UpgradePage upgrade = Page<UpgradePage>(root, eMainStripTypes.MST_SML_BOTTOM);
		foreach (GameObject button in new[] { upgrade.m_buttonAcceleration, upgrade.m_ButtonTopspeed, upgrade.m_buttonHandling, upgrade.m_buttonNitro })
			SceneKit.Fill(button.AddComponent<UpgradeCell>());
		upgrade.m_boats = Objects(upgrade.transform, "Boat", 4);
		foreach (GameObject boat in upgrade.m_boats) boat.SetActive(false);
		upgrade.m_showUpgradeValue = Objects(upgrade.transform, "UpgradeValue", 4);
		upgrade.m_progressbars = Objects(upgrade.transform, "ProgressBar", 4);

		CheckPointPage checkPoints = Page<CheckPointPage>(root, eMainStripTypes.MST_LARGE_CENTER);
		checkPoints.m_panel = ScrollPanel(checkPoints.transform);
		checkPoints.m_scrollView = checkPoints.m_panel.GetComponent<UIScrollView>();
		checkPoints.m_scrollViewGrid = SceneKit.Make<UIGrid>("Grid", checkPoints.m_panel.transform);
		checkPoints.m_scrollViewGrid.arrangement = UIGrid.Arrangement.Vertical;
		checkPoints.m_scrollViewGrid.cellHeight = 160f;

		objectiveTest objectives = Page<objectiveTest>(root, eMainStripTypes.MST_LARGE_CENTER);
		objectives.m_objectiveLable = Array.ConvertAll(Objects(objectives.transform, "Objective", 3), go => go.AddComponent<UILabel>());

		LeaderBoard(Page<LeaderBoardFriends>(root, eMainStripTypes.MST_LARGE_CENTER));
		LeaderBoard(Page<LeaderBoardGlobal>(root, eMainStripTypes.MST_LARGE_CENTER));
		LeaderBoard(Page<LeaderBoardDaily>(root, eMainStripTypes.MST_LARGE_CENTER));

		Page<UIAlert>(root, eMainStripTypes.MST_BIG_CENTER);
		EnoughCoinAlert coinAlert = Page<EnoughCoinAlert>(root, eMainStripTypes.MST_BIG_CENTER);
		coinAlert.m_coinpanel = main.m_coinpanel;
		coinAlert.m_panelGems = main.m_panelGems;
		Wire(coinAlert.backButton, coinAlert.gameObject, "RequestPageOnBackButton");
		Page<ExitGameAlart>(root, eMainStripTypes.MST_BIG_CENTER);
		ChallengePages(root, main);

		foreach (Action<Transform> page in morePages) page(root);
		SceneKit.Fill(SceneKit.Make<MenuController>("MenuController", root)).m_anchors = anchors;
	}

	/// <summary>A page object named after its class under the UI root, with its strip placement and filled references.</summary>
	public static T Page<T>(Transform root, eMainStripTypes mainStripType) where T : UIPageBase
	{
		T page = SceneKit.Make<T>(typeof(T).Name, root);
		page.m_mainStripType = mainStripType;
		return SceneKit.Fill(page);
	}

	static GameObject ScrollPanel(Transform page)
	{
		return SceneKit.Make("ScrollPanel", page, typeof(UIPanel), typeof(UIScrollView));
	}

	static GameObject[] Objects(Transform parent, string name, int count)
	{
		GameObject[] objects = new GameObject[count];
		for (int i = 0; i < count; i++) objects[i] = SceneKit.Make(name + i, parent);
		return objects;
	}

	// The rows are clones of the row view, laid out by the grid over the background. The game server's names (the
	// daily and global rows, the player's own row) come Base64-encoded; the Facebook friends' do not.
	static void LeaderBoard(LeaderBoard page)
	{
		page.transform.Find("m_colliderbg").gameObject.AddComponent<UIWidget>();
		page.m_gridGO.AddComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		SceneKit.Fill(page.m_userRankViewGO.AddComponent<LeaderBoardUserRankView>()).m_nameIsEncoded = !(page is LeaderBoardFriends);
		SceneKit.Fill(page.m_myScoreViewGO.AddComponent<LeaderBoardUserRankView>()).m_nameIsEncoded = true;
	}

	#region The friend challenges
	static GameObject s_sendCell, s_acceptCell;

	/// <summary>
	/// The challenge list with its two scrolling grids, history popup and login alert; the pre-race and result pages;
	/// the invite alert; the main menu's badge for challenges waiting. Handlers the scene wires are tapped through
	/// UIButtonMessage.
	/// </summary>
	static void ChallengePages(Transform root, MainMenuPage main)
	{
		main.m_buttonChallenge.SetActive(false);
		SceneKit.Fill(main.m_buttonChallenge.AddComponent<AcceptChallengeIndicator>()).m_indicatorGO.AddComponent<UISprite>();
		main.m_buttonChallenge.SetActive(true);

		Built<FacebookFriendChallenge>("FacebookFriendChallenge", root, page =>
		{
			page.m_mainStripType = eMainStripTypes.MST_LARGE_CENTER;
			page.m_sendChallengeScrollCell = s_sendCell;
			page.m_acceptChallengeScrollCell = s_acceptCell;
			page.m_sendFriendGrid = page.m_sendCgrid = ChallengeGrid(page.transform, "Send", out page.m_scrollView);
			page.m_panel = page.m_scrollView.gameObject;
			page.m_acceptFriendGrid = page.m_acceptCgrid = ChallengeGrid(page.transform, "Accept", out page.m_scrollViewacceptchallenge);
			page.m_panelacceptchallenge = page.m_scrollViewacceptchallenge.gameObject;
			FacebookHistoryAlert history = Built<FacebookHistoryAlert>("HistoryAlert", page.transform, alert =>
			{
				FacebookHistoryAlertOK ok = SceneKit.Make<FacebookHistoryAlertOK>("OK", alert.transform);
				ok.m_alertGO = alert.gameObject;
				ok.m_fbHistoryAlert = alert;
			});
			Wire(history.m_fbShareGO, history.gameObject, "OnFacebookBtnClick");
			Wire(history.m_twitterShareGO, history.gameObject, "OnTwitterBtnClick");
			history.gameObject.SetActive(false);
			page.m_historyPageRef = history.gameObject;
			page.m_facebookLogInAlertGO = SceneKit.Make("LoginAlert", page.transform);
			GameObject login = SceneKit.Make("LoginButton", page.m_facebookLogInAlertGO.transform);
			Wire(login, page.gameObject, "GetChallengeData");
			login.AddComponent<ChallengeFBAlertOK>().m_myParent = page.m_facebookLogInAlertGO;
		});

		Built<FacebookSendChallenge>("FacebookSendChallenge", root, page =>
		{
			page.m_mainStripType = eMainStripTypes.MST_LARGE_CENTER;
			page.m_requestSenderCell = Cell<SendChallengeCell>("Sender", page.transform);
			page.m_requestAcceptorCell = Cell<SendChallengeCell>("Acceptor", page.transform);
		});

		Built<FacebookSendChallengeResultPage>("FacebookSendChallengeResultPage", root, page =>
		{
			page.m_mainStripType = eMainStripTypes.MST_LARGE_CENTER;
			page.m_requestSenderCell = Cell<ChallengeResultCell>("Sender", page.transform);
			page.m_requestAcceptorCell = Cell<ChallengeResultCell>("Acceptor", page.transform);
			page.m_facebookResultAlertGO = Built<FacebookResultAlert>("ResultAlert", page.transform, alert =>
			{
				SceneKit.Make<FacebookResultAlertOnYes>("Yes", alert.transform).m_fbChallengeResultPageRef = page;
				SceneKit.Make<FacebookResultAlertOnNo>("No", alert.transform).m_fbChallengeResultPageRef = page;
			}).gameObject;
			SceneKit.Fill(page);
			Wire(page.m_fbShareGO, page.gameObject, "OnFacebookBtnClick");
			Wire(page.m_twitterShareGO, page.gameObject, "OnTwitterBtnClick");
		});

		Page<sendchallengefrdAlart>(root, eMainStripTypes.MST_BIG_CENTER);
	}

	/// <summary>A row of a challenge grid (a prefab): name, photo, play button, history button.</summary>
	static void ChallengeCell(GameObject cell, eChallengeMode mode)
	{
		ChallengeFriendGridCell gridCell = cell.AddComponent<ChallengeFriendGridCell>();
		gridCell.m_challangeMode = mode;
		gridCell.m_photoTexture = SceneKit.Make<PhotoTexture>("Photo", cell.transform);
		SceneKit.Fill(gridCell).m_playBtn.AddComponent<FacebookButtonhandler>().m_challangeFriendGridCell = gridCell;
		Wire(SceneKit.Make("HistoryButton", cell.transform), cell, "OnHistoryClick");
	}

	/// <summary>A scroll panel holding a grid of 135-unit rows that snaps on a row.</summary>
	static GameObject ChallengeGrid(Transform page, string name, out UIScrollView scrollView)
	{
		scrollView = SceneKit.Make(name + "Panel", page, typeof(UIPanel), typeof(UIScrollView)).GetComponent<UIScrollView>();
		UIGrid grid = SceneKit.Make(name + "Grid", scrollView.transform, typeof(UIGrid), typeof(UICenterOnChildForGems)).GetComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 135f;
		return grid.gameObject;
	}

	static T Cell<T>(string name, Transform parent) where T : Component
	{
		T cell = SceneKit.Make<T>(name, parent);
		typeof(T).GetField("m_photoTexture").SetValue(cell, SceneKit.Make<PhotoTexture>("Photo", cell.transform));
		return SceneKit.Fill(cell);
	}

	/// <summary>An object whose references are set before it wakes, as a scene file holds them: built inactive, then shown.</summary>
	static T Built<T>(string name, Transform parent, Action<T> setUp) where T : Component
	{
		GameObject go = SceneKit.Make(name, parent);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		setUp(component);
		SceneKit.Fill(component);
		go.SetActive(true);
		return component;
	}

	internal static void Wire(GameObject button, GameObject target, string handler)
	{
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = handler;
	}
	#endregion

	#region The start's tour
	/// <summary>Loads the menu and taps through a few pages as a player would, printing each page shown.</summary>
	public static void Tour()
	{
		Engine.LoadScene("UI");
		Show();
		MainMenuPage main = Shown<MainMenuPage>();
		Tap(main.m_buttonProfile);
		Tap(Shown<ProfilePage>().m_buttonStats);
		Tap(Shown<States>().m_backButton);
		Escape();
		Tap(main.m_buttonJetSkiStore);
		Escape();
		Tap(main.m_buttonChallenge);
		Escape();
		Tap(main.m_buttonCheckpoint);
		Escape();
		Tap(main.m_buttonOptions);
		Tap(Shown<OptionsPage>().m_buttonSensitivityUp);
		Escape();
		Escape();
		Tap(Shown<ExitGameAlart>().m_buttonNo);
	}

	/// <summary>The page on screen: the one active page.</summary>
	public static T Shown<T>() where T : UIPageBase
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	static void Tap(GameObject button)
	{
		button.SendMessage("OnClick");
		Show();
	}

	static void Escape()
	{
		Input.Press(KeyCode.Escape);
		Show();
	}

	/// <summary>Runs a second of frames (a page switch takes three), then prints the page shown, its title, the top bar and its labels.</summary>
	static void Show()
	{
		Engine.Run(1f);
		UIPageBase page = Shown<UIPageBase>();
		if (page == null) return;
		TopBar topBar = MenuHandler.GetInstance().GetTopBar();
		Console.WriteLine("[" + page.PageID + "] " + MenuHandler.GetInstance().GetMainStrip().m_label.text + "  (coins " + topBar.m_coinslabel.text + ", gems " + topBar.m_gemslabel.text + ")");
		List<UILabel> labels = new List<UILabel>(page.GetComponentsInChildren<UILabel>()).FindAll(label => label.text.Length > 0);
		for (int i = 0; i < labels.Count && i < 12; i++)
			Console.WriteLine("    " + labels[i].transform.parent.name + "/" + labels[i].name + ": " + labels[i].text);
		if (labels.Count > 12) Console.WriteLine("    ... and " + (labels.Count - 12) + " labels more");
	}
	#endregion
}
