using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race scene "ChunkTestBed" as the game loads it, built from code: the game controller with the four jet-ski
/// prefabs, the chunk manager with its pools (chunks, track element sets, power-ups, structures, effects), the camera
/// rig and the HUD (play HUD, checkpoint HUD, countdown, objectives, result screens). The river runs along +z, its
/// water at y = 0; a chunk is 120 long with five lanes 3 apart. As the engine has no physics, Contacts() plays the
/// physics' part for the jet ski: it delivers the trigger and collision messages of the boxes it touches.
/// </summary>
public static class RaceScene
{
	public const float ChunkLength = 120f;
	static readonly float[] s_laneX = { -6f, -3f, 0f, 3f, 6f };
	static readonly HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

	#region Prefabs
	public static void Register()
	{
		Engine.RegisterScene("ChunkTestBed", Build);
		for (int i = 0; i < 4; i++) Engine.Prefab("JetSkis/JetSki" + i, JetSkiPrefab);
		Engine.Prefab("Chunks/StPlain", ChunkPrefab);
		Engine.Prefab("TrackElements/Coin", go => Element(go, "Coin", 12, true, CTrackElement.eTrackElementType.eTrackElementType_Collectable).AddComponent<MagnetMovement>());
		Engine.Prefab("TrackElements/Gem", go => Element(go, "Gem", 12, true, CTrackElement.eTrackElementType.eTrackElementType_Collectable));
		Engine.Prefab("TrackElements/JumpRamp", go => Element(go, "JumpTrigger", 0, true, CTrackElement.eTrackElementType.eTrackElementType_Unknown));
		Engine.Prefab("TrackElements/Boat", go =>
		{
			Box(go, Vector3.one * 3f, false).center = new Vector3(0f, 3.5f, 0f); // the boat floats 3.5 below its pivot
			go.tag = "AIBoat";
			go.AddComponent<CTrackBoat>().m_trackElementType = CTrackElement.eTrackElementType.eTrackElementType_Boat;
		});
		Engine.Prefab("TrackElementSets/Set0", go => ElementSet(go, 0));
		Engine.Prefab("TrackElementSets/Set1", go => ElementSet(go, 1));
		foreach (string powerUp in new[] { "MegaCoins", "ScoreMultiplier", "CoinMagnet" })
			Engine.Prefab("PowerUps/" + powerUp, go => { Box(go, Vector3.one * 3f, true); go.tag = powerUp; go.layer = 10; go.AddComponent<CPowerUp>(); });
		Engine.Prefab("Markers/CheckPointEnd", go => { });
		for (int type = 1; type <= 3; type++)
		{
			CStructure.eStructureType structureType = (CStructure.eStructureType)type;
			Engine.Prefab("Structures/" + structureType, go => go.AddComponent<CStructure>().m_structureType = structureType);
		}
		foreach (string effect in new[] { "Collect", "Invisible", "BoxExplosion" })
			Engine.Prefab("Effects/" + effect, go => go.AddComponent<ParticleSystem>());
	}

	static void JetSkiPrefab(GameObject go)
	{
		go.tag = "Player";
		go.AddComponent<Rigidbody>().mass = 500f;
		Box(go, new Vector3(1.2f, 1f, 3.2f), false);
		JetSki jetSki = go.AddComponent<JetSki>();
		foreach (Type t in new[] { typeof(CJS_SpeedLimiter), typeof(ChunkSensor), typeof(CJS_CollisionHandler), typeof(CJS_TriggerObserver), typeof(CJS_LifeSaver), typeof(CJS_SideWallSlider), typeof(JetSkiSoundController), typeof(AudioSource) })
			go.AddComponent(t);
		Box(SceneKit.Make("NearMiss", go.transform, typeof(CJS_NearMissDetector)), new Vector3(5f, 2f, 4f), true);
		jetSki.m_armour = SceneKit.Make("Armour", go.transform, typeof(CJS_Armour));
		Box(jetSki.m_armour, new Vector3(4f, 2f, 2f), true);
		jetSki.m_coinMagnet = SceneKit.Make("CoinMagnet", go.transform, typeof(CJS_CoinMagnet));
		Box(jetSki.m_coinMagnet, new Vector3(16f, 4f, 16f), true);
	}

	/// <summary>A straight chunk: markers, five lanes of waypoints, a bank lane each side, the water, the spawn trigger and four obstacle sets.</summary>
	static void ChunkPrefab(GameObject go)
	{
		CChunk chunk = go.AddComponent<CChunk>();
		chunk.m_chunkType = CChunk.eChunkType.eChunkType_StPlain;
		chunk.m_placementMarkers = new[] { Marker("Start", go, 0f, 0f), Marker("End", go, 0f, ChunkLength), Marker("PostEnd", go, 0f, ChunkLength - 5f), Marker("PowerUp", go, 0f, 90f) };
		chunk.m_bridgeMarkers = new[] { Marker("Bridge", go, 0f, 50f).transform };
		chunk.m_propMarkers = new GameObject[0];
		chunk.m_waypointsLanes = new GameObject[s_laneX.Length];
		for (int lane = 0; lane < s_laneX.Length; lane++)
		{
			chunk.m_waypointsLanes[lane] = SceneKit.Make("Lane" + lane, go.transform);
			for (int p = 0; p <= 4; p++) Marker("Point" + p, chunk.m_waypointsLanes[lane], s_laneX[lane], p * ChunkLength / 4);
		}
		chunk.m_structureLaneSides = new GameObject[2];
		for (int side = 0; side < 2; side++)
		{
			chunk.m_structureLaneSides[side] = SceneKit.Make(side == 0 ? "LeftBank" : "RightBank", go.transform);
			GameObject bankLane = SceneKit.Make("Lane0", chunk.m_structureLaneSides[side].transform);
			for (int p = 0; p < 3; p++) Marker("Point" + p, bankLane, side == 0 ? -15f : 15f, 20f + 30f * p);
		}
		GameObject water = SceneKit.Make("Water", go.transform);
		water.layer = 8;
		chunk.m_waterSurfaceColliderTransform = water.transform;
		GameObject spawnTrigger = Marker("ChunkSpawnTrigger", SceneKit.Make("Triggers", go.transform), 0f, 5f);
		spawnTrigger.tag = Tags.cChunkSpawnTrigger;
		Box(spawnTrigger, new Vector3(30f, 10f, 2f), true);
		// Obstacles by difficulty: a crate on the middle lane from the easy set on, others beside it.
		Obstacles(go, "ObstaclesBeginner", new[] { 3 }, "LowDamage");
		Obstacles(go, "ObstaclesEasy", new[] { 2, 4 }, "LowDamage");
		Obstacles(go, "ObstaclesMedium", new[] { 1, 2 }, "MediumDamage");
		Obstacles(go, "ObstaclesHard", new[] { 1, 2, 3 }, "HighDamage");
	}

	static void Obstacles(GameObject chunk, string name, int[] lanes, string damage)
	{
		GameObject set = SceneKit.Make(name, chunk.transform);
		foreach (int lane in lanes)
		{
			GameObject obstacle = Marker("Crate" + lane, set, s_laneX[lane], 40f + 10f * lane);
			obstacle.tag = damage;
			obstacle.layer = 9;
			Box(obstacle, new Vector3(2f, 3f, 2f), false);
		}
	}

	/// <summary>Set 0: a row of coins and a gem on the middle lane, a jump ramp, a boat on the outer lane. Set 1: coins on lane 3.</summary>
	static void ElementSet(GameObject go, int variant)
	{
		go.AddComponent<CTrackElementSet>();
		float coinX = variant == 0 ? 0f : 3f;
		for (int i = 0; i < 5; i++) Marker("Coin", go, coinX, 20f + 4f * i);
		if (variant != 0) return;
		Marker("Gem", go, 0f, 45f);
		Marker("JumpRamp", go, 0f, 70f);
		CBoatInfo boat = Marker("Boat", go, 0f, 0f).AddComponent<CBoatInfo>();
		boat.m_laneType = 0;
		boat.m_from = 0.9f;
		boat.m_to = 0.1f;
		boat.m_speed = 5f;
	}

	static GameObject Element(GameObject go, string tag, int layer, bool isTrigger, CTrackElement.eTrackElementType type)
	{
		go.tag = tag;
		go.layer = layer;
		Box(go, new Vector3(1f, 3f, 1f), isTrigger);
		go.AddComponent<CTrackElement>().m_trackElementType = type;
		return go;
	}

	static GameObject Marker(string name, GameObject parent, float x, float z)
	{
		GameObject marker = SceneKit.Make(name, parent.transform);
		marker.transform.localPosition = new Vector3(x, 0f, z);
		return marker;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}
	#endregion

	#region Scene
	static void Build()
	{
		s_touching.Clear();
		GameObject world = new GameObject("World");
		world.SetActive(false);
		GameObject ui = new GameObject("UI Root");
		ui.SetActive(false);

		CChunkManager chunkManager = SceneKit.Make<CChunkManager>("ChunkManager", world.transform);
		chunkManager.m_chunkPrefabs = new[] { Asset("Chunks/StPlain") };
		chunkManager.m_trackElementSetPrefabs = new[] { Asset("TrackElementSets/Set0"), Asset("TrackElementSets/Set1") };
		chunkManager.m_powerUpPrefabs = new[] { Asset("PowerUps/MegaCoins"), Asset("PowerUps/ScoreMultiplier"), Asset("PowerUps/CoinMagnet") };
		chunkManager.m_checkPointEndMarkerPrefab = Asset("Markers/CheckPointEnd");
		CStructureSetManager structures = SceneKit.Make<CStructureSetManager>("StructureSetManager", world.transform);
		structures.m_structurePrefabArray = new[] { Asset("Structures/eStructureTypeHouse"), Asset("Structures/eStructureTypeTower"), Asset("Structures/eStructureTypeTree") };
		structures.m_bridgePrefabArray = new GameObject[0];
		structures.m_maxStructureCopies = 4;
		CTrackElementPoolManager elements = SceneKit.Make<CTrackElementPoolManager>("TrackElementPoolManager", world.transform);
		elements.m_elementPrefabArray = new[] { Asset("TrackElements/Coin"), Asset("TrackElements/Gem"), Asset("TrackElements/JumpRamp"), Asset("TrackElements/Boat") };
		elements.m_maxElementCopies = new[] { 30, 5, 5, 5 };
		CEffectsManager effects = SceneKit.Make<CEffectsManager>("EffectsManager", world.transform);
		effects.m_collectableEfxPrefab = Asset("Effects/Collect");
		effects.m_invissibleEfxPrefab = Asset("Effects/Invisible");
		effects.m_boxExplotionEfxPrefab = Asset("Effects/BoxExplosion");
		effects.m_collectableEfxCopies = effects.m_maxInvissibleEfxCopies = effects.m_maxBoxExplotionEfxCopies = 2;

		GameController game = SceneKit.Make<GameController>("GameController", world.transform);
		game.m_jetSkiPrefabs = new GameObject[4];
		for (int i = 0; i < 4; i++) game.m_jetSkiPrefabs[i] = Asset("JetSkis/JetSki" + i);
		game.m_spawnPoint = SceneKit.Make("SpawnPoint", world.transform).transform;
		// On the middle lane, floating: the hull's bottom at the water line the buoyancy keeps.
		game.m_spawnPoint.position = new Vector3(0f, 1.45f, 2f);
		SceneKit.Make<CrashSceneController>("JetSkiCrashHandler", world.transform);
		GameObject camera = SceneKit.Make("Main Camera", world.transform, typeof(Camera), typeof(CBoatFollow));
		camera.tag = "MainCamera";

		BuildHud(ui.transform, camera.GetComponent<CBoatFollow>());
		world.SetActive(true);
		ui.SetActive(true);
	}

	static void BuildHud(Transform root, CBoatFollow boatFollow)
	{
		SceneKit.Make("Explosion", SceneKit.Make("arcaneExplosionBase", root).transform).SetActive(false);
		healthbarnotification healthHint = SceneKit.Make<healthbarnotification>("HealthBarNotification", root);
		healthHint.m_hint = SceneKit.Make("Hint", healthHint.transform);
		healthHint.m_hint.SetActive(false);

		GameObject hudItems = SceneKit.Make("HUDItems", root);
		SceneKit.Make<HUDHandler>("HUDHandler", root).HUDItems = hudItems;
		InGameUIController controller = SceneKit.Make<InGameUIController>("InGameUIController", root);
		controller.cBoatFollow = boatFollow;

		PlayUIHandler play = SceneKit.Fill(SceneKit.Make<PlayUIHandler>("PlayHUD", hudItems.transform));
		play.m_healthBar = SceneKit.Fill(SceneKit.Make<HealthBar>("HealthBar", play.transform));
		play.m_uiNotification = Notification(play.transform);
		NitroBtnBlinkHandler blink = SceneKit.Make<NitroBtnBlinkHandler>("NitroBlink", play.transform);
		blink.nitroBtn = play.m_rightNitroButton;
		blink.nitroFillSprite = play.m_rightNitroSprite;
		play.m_rightNitroButton.gameObject.AddComponent<BoxCollider>();
		UIEventListener.Get(play.m_rightNitroButton.gameObject).onClick += button => play.UseNitro(); // wired in the scene
		controller.m_inGameUIHandler = play;

		// The checkpoint HUD, shown in checkpoint mode only: its items come with the countdown's end.
		GameObject checkPoint = SceneKit.Make("CheckPointMenuSystem", hudItems.transform);
		controller.CheckPointMenuSystem = checkPoint;
		checkPoint.SetActive(false);
		CheckPointUIHandler checkPointHud = SceneKit.Fill(checkPoint.AddComponent<CheckPointUIHandler>());
		checkPointHud.m_stars = new UISprite[3];
		for (int i = 0; i < 3; i++) checkPointHud.m_stars[i] = SceneKit.Make<UISprite>("Star" + i, checkPoint.transform);
		UIInputsHandlerCheckpoint inputs = SceneKit.Fill(checkPoint.AddComponent<UIInputsHandlerCheckpoint>());
		checkPointHud.m_accelerationButton = inputs.btn_Accel.AddComponent<RepeatButton>();
		checkPointHud.m_brakeButton = inputs.btn_Brake.AddComponent<RepeatButton>();
		inputs.repeatBtn_SteerLeft = SceneKit.Make<RepeatButton>("SteerLeft", checkPoint.transform);
		inputs.repeatBtn_SteerRight = SceneKit.Make<RepeatButton>("SteerRight", checkPoint.transform);
		PlayUIHandlerChPt checkPointPlay = SceneKit.Fill(checkPoint.AddComponent<PlayUIHandlerChPt>());
		checkPointPlay.m_uiNotification = Notification(checkPoint.transform);
		checkPointPlay.m_hudItems.SetActive(false);
		SceneKit.Fill(checkPoint.AddComponent<CheckPointResultMenuHandler>());
		controller.m_checkPointUIHandler = checkPointHud;

		CommonScreenHandler screens = SceneKit.Fill(SceneKit.Make<CommonScreenHandler>("CommonScreenHandler", root));
		SceneKit.Make<UILabel>("Countdown", screens.countdownScreen.transform);
		foreach (GameObject screen in new[] { screens.avoidItemsScreen, screens.collectItemsScreen, screens.checkpointTutorialScreen, screens.ObjectiveHudGO, screens.m_exitConfirmationScreen, screens.m_restartConfirmationScreen })
			screen.SetActive(false);
		HudObjectivesGetStats objectives = SceneKit.Fill(screens.ObjectiveHudGO.AddComponent<HudObjectivesGetStats>());
		for (int i = 0; i < 3; i++)
		{
			ObjectiveCell cell = SceneKit.Fill(SceneKit.Make<ObjectiveCell>("Objective" + i, objectives.m_ObjectiveGO.transform));
			cell.m_skipButton.AddComponent<OnSkipObjective>();
			objectives.m_objectives.Add(cell);
		}

		GameResultMenuHandler result = SceneKit.Fill(SceneKit.Make<GameResultMenuHandler>("GameResultMenuHandler", root));
		result.saveMeTimerBar.gameObject.AddComponent<UISprite>();
		foreach (GameObject screen in new[] { result.gameResultMenuGO, result.saveMeMenuGO, result.buyGemsMenuGO, result.sensivityControlScreenGO })
			screen.SetActive(false);
		controller.m_completePanelRef = SceneKit.Fill(SceneKit.Make<ObjectiveCompletePanel>("ObjectiveCompletePanel", root));
		controller.m_completePanelRef.gameObject.SetActive(false);
		controller.m_completePanelRef.m_objectiveCompleteCells = new ObjectiveCompleteCell[3];
		for (int i = 0; i < 3; i++)
			controller.m_completePanelRef.m_objectiveCompleteCells[i] = SceneKit.Fill(SceneKit.Make<ObjectiveCompleteCell>("Objective" + i, controller.m_completePanelRef.transform));
		controller.m_completeSuccessPanelRef = SceneKit.Make<ObjectiveCompleteSuccessPanel>("ObjectiveCompleteSuccessPanel", root);
		controller.m_completeSuccessPanelRef.gameObject.SetActive(false);
	}

	/// <summary>The banner: an icon and a text that slide in and fade (tweens idle until played), and the milestone text.</summary>
	static UINotification Notification(Transform parent)
	{
		UINotification notification = SceneKit.Make<UINotification>("Notification", parent);
		PowerUpUINotification powerUp = SceneKit.Make<PowerUpUINotification>("PowerUpNotification", notification.transform);
		powerUp.m_sprite = SceneKit.Make("Icon", powerUp.transform, typeof(UISprite), typeof(TweenPosition), typeof(TweenAlpha)).GetComponent<UISprite>();
		powerUp.m_text = SceneKit.Make("Text", powerUp.transform, typeof(UILabel), typeof(TweenPosition), typeof(TweenAlpha)).GetComponent<UILabel>();
		powerUp.m_spriteObjectiveBg = SceneKit.Make<UISprite>("ObjectiveBg", powerUp.transform);
		ObjectiveUINotification milestone = SceneKit.Make<ObjectiveUINotification>("ObjectiveNotification", notification.transform);
		milestone.m_text = SceneKit.Make("Text", milestone.transform, typeof(UILabel), typeof(TweenAlpha)).GetComponent<UILabel>();
		milestone.m_alphaTween = milestone.m_text.GetComponent<TweenAlpha>();
		milestone.m_alphaTween.from = 1f;
		milestone.m_alphaTween.to = 0f;
		milestone.m_alphaTween.duration = 2f;
		foreach (UITweener tween in notification.GetComponentsInChildren<UITweener>(true)) tween.enabled = false;
		notification.m_powerUpUINotification = powerUp;
		notification.m_objectiveUINotification = milestone;
		return notification;
	}

	static GameObject Asset(string path) { return (GameObject)Resources.Load(path); }
	#endregion

	#region Host
	/// <summary>
	/// A short endless race, as after the menu: the countdown, then the distance, score, coins and health printed as they
	/// change (the score and distance each 100 m), with the banners the HUD shows.
	/// </summary>
	public static void Tour()
	{
		ControlSystem.SharedInstance().Mode = GameMode.kGameModeEndless;
		PlayerPrefs.SetString("cIsCollectItemsScreenShown", bool.TrueString); // the tutorials were seen before
		PlayerPrefs.SetString("cIsAvoidItemsScreenShown", bool.TrueString);
		UnityEngine.Random.InitState(7);
		Engine.LoadScene("ChunkTestBed");
		PlayUIHandler hud = UnityEngine.Object.FindObjectOfType<PlayUIHandler>();
		UILabel countdown = UnityEngine.Object.FindObjectOfType<CommonScreenHandler>().countdownScreen.GetComponentInChildren<UILabel>();
		UILabel banner = hud.m_uiNotification.m_objectiveUINotification.m_text, eventBanner = hud.m_uiNotification.m_powerUpUINotification.m_text;
		string shown = "", lastCountdown = "";
		string[] said = { "", "" };
		int lastHundred = -1;
		for (int frame = 0; frame < 30 * 32; frame++)
		{
			Run(1f / 30f);
			if (countdown.gameObject.activeInHierarchy)
			{
				if (countdown.text != lastCountdown) Console.WriteLine("Countdown: " + (lastCountdown = countdown.text));
				continue;
			}
			int distance = ControlSystem.SharedInstance().GetSessionDistanceCovered();
			string state = "coins " + hud.m_coinLabel.text + ", health " + ControlSystem.SharedInstance().GetCurrentHealth();
			if (state != shown || distance / 100 != lastHundred)
				Console.WriteLine(string.Format("{0,5} m  score {1}  {2}", distance, hud.m_scoreLabel.text, shown = state));
			lastHundred = distance / 100;
			UILabel[] banners = { banner, eventBanner };
			for (int i = 0; i < 2; i++)
			{
				if (banners[i].text != said[i] && banners[i].text != "") Console.WriteLine("Banner: " + banners[i].text);
				said[i] = banners[i].text;
			}
			if (JetSki.instance.IsPlayerDead()) break;
		}
	}

	/// <summary>Steps the frames of the given seconds, delivering the jet ski's contacts after each.</summary>
	public static void Run(float seconds)
	{
		for (float t = 0f; t < seconds - 1e-4f; t += 1f / 30f)
		{
			Engine.Step(1f / 30f);
			Contacts();
		}
	}

	/// <summary>
	/// The physics' part for the jet ski: where a box of the ski (its hull, or a trigger of a child) starts or stops
	/// overlapping another box (boxes taken as axis-aligned), the messages Unity would send are delivered.
	/// </summary>
	public static void Contacts()
	{
		if (JetSki.instance == null) return;
		GameObject ski = JetSki.instance.gameObject;
		List<BoxCollider> all = new List<BoxCollider>(UnityEngine.Object.FindObjectsOfType<BoxCollider>());
		List<BoxCollider> own = all.FindAll(box => box.transform.root == ski.transform);
		own.Sort((a, b) => (a.gameObject == ski).CompareTo(b.gameObject == ski)); // the hull last, so a hit cancels a near miss seen this frame
		foreach (BoxCollider mine in own)
		{
			foreach (BoxCollider other in all)
			{
				if (other.transform.root == ski.transform || !mine.enabled || (!mine.isTrigger && other.gameObject.layer == 8)) continue;
				KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(mine, other);
				bool touching = other.enabled && Overlap(mine, other);
				if (touching == s_touching.Contains(pair)) continue;
				if (touching) s_touching.Add(pair); else s_touching.Remove(pair);
				string phase = touching ? "Enter" : "Exit";
				if (mine.isTrigger || other.isTrigger)
				{
					mine.gameObject.SendMessage("OnTrigger" + phase, other, SendMessageOptions.DontRequireReceiver);
					other.gameObject.SendMessage("OnTrigger" + phase, mine, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					mine.gameObject.SendMessage("OnCollision" + phase, new Collision(other.gameObject), SendMessageOptions.DontRequireReceiver);
					other.gameObject.SendMessage("OnCollision" + phase, new Collision(ski), SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		s_touching.RemoveWhere(pair => pair.Key == null || pair.Value == null || !pair.Key.gameObject.activeInHierarchy || !pair.Value.gameObject.activeInHierarchy);
	}

	static bool Overlap(BoxCollider a, BoxCollider b)
	{
		Vector3 d = a.transform.TransformPoint(a.center) - b.transform.TransformPoint(b.center);
		Vector3 reach = (Vector3.Scale(a.size, a.transform.lossyScale) + Vector3.Scale(b.size, b.transform.lossyScale)) * 0.5f;
		return Mathf.Abs(d.x) < reach.x && Mathf.Abs(d.y) < reach.y && Mathf.Abs(d.z) < reach.z;
	}
	#endregion
}
