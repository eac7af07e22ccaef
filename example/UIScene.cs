using System;
using System.Collections.Generic;
using UnityEngine;
using UIConstants;

/// <summary>
/// The menu scene "UI" as the game loads it, built from code: the UI root with its screen anchors, the title strip, the
/// top bar, the UI handler, every menu page (each hides itself in Init) and, last, MenuController, so that the pages have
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
	}

	static void Build(Action<Transform>[] morePages)
	{
		Transform root = SceneKit.Make("UI Root", null, typeof(UIPanel)).transform;
		GameObject[] anchors = new GameObject[9];
		foreach (UIAnchor.Side side in Enum.GetValues(typeof(UIAnchor.Side)))
			anchors[(int)side] = SceneKit.Make("Anchor" + side, root, typeof(UIAnchor));
		anchors[(int)UIAnchor.Side.Right].transform.localPosition = new Vector3(Screen.width / 2, 0, 0);

		MainStrip strip = SceneKit.Fill(SceneKit.Make("MainStrip", root, typeof(UIPanel), typeof(TweenAlpha), typeof(MainStrip)).GetComponent<MainStrip>());
		strip.m_scaleSpeed = 1000f; // a few pixels of height a frame (at 1 the height never moves)
		TweenAlpha fade = strip.GetComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.enabled = false;
		SceneKit.Fill(SceneKit.Make<TopBar>("TopBar", root));
		SceneKit.Make<UIHandler>("UIHandler", root);

		MainMenuPage main = Page<MainMenuPage>(root, eMainStripTypes.MST_DISABLE);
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
		UIEventListener.Get(coinAlert.backButton).onClick += button => coinAlert.RequestPageOnBackButton(); // wired in the scene
		Page<ExitGameAlart>(root, eMainStripTypes.MST_BIG_CENTER);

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

	// The rows are clones of the row view, laid out by the grid over the background.
	static void LeaderBoard(LeaderBoard page)
	{
		page.transform.Find("m_colliderbg").gameObject.AddComponent<UIWidget>();
		page.m_gridGO.AddComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		SceneKit.Fill(page.m_userRankViewGO.AddComponent<LeaderBoardUserRankView>());
		SceneKit.Fill(page.m_myScoreViewGO.AddComponent<LeaderBoardUserRankView>());
	}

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
		foreach (UILabel label in page.GetComponentsInChildren<UILabel>())
			if (label.text.Length > 0) Console.WriteLine("    " + label.transform.parent.name + "/" + label.name + ": " + label.text);
	}
	#endregion
}
