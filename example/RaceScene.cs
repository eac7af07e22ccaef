using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race scene "ChunkTestBed" as the game loads it, built from code: the game controller with the four jet-ski
/// prefabs, the chunk manager with its pools (chunks, track element sets, boats, power-ups, structures, effects), the
/// police patrol, the helicopter, the camera rig and the HUD (play HUD, checkpoint HUD, countdown, tutorials, objectives,
/// save-me offer, result screens). The river runs along +z between walls, its water at y = -3, the height the game's fixed numbers
/// are set for (the boats ride at -3.5, the helicopter's rocket strikes at -2.6); a chunk is 120 long with five lanes 3
/// apart. As the engine has no physics, Contacts() plays the physics' part for the jet ski: it delivers the
/// trigger and collision messages of the boxes it touches.
/// </summary>
public static class RaceScene
{
	public const float ChunkLength = 120f, Water = -3f, RiverBed = -6f;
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
			Box(go, Vector3.one * 3f, false);
			go.tag = "AIBoat";
			go.AddComponent<CTrackBoat>().m_trackElementType = CTrackElement.eTrackElementType.eTrackElementType_Boat;
		});
		Engine.Prefab("TrackElements/CrossingBoat", go =>
		{
			GameObject hull = SceneKit.Make("Hull", go.transform); // an obstacle's collider has a parent
			Box(hull, Vector3.one * 3f, false);
			hull.tag = "MediumDamage";
			hull.layer = 9;
			CCrossingBoat boat = go.AddComponent<CCrossingBoat>();
			boat.m_trackElementType = CTrackElement.eTrackElementType.eTrackElementType_CrossingBoat;
			boat.m_speed = 4f;
		});
		Engine.Prefab("TrackElements/ExplosiveBoat", go =>
		{
			go.AddComponent<CTrackElement>().m_trackElementType = CTrackElement.eTrackElementType.eTrackElementType_Obstacle;
			GameObject explosive = SceneKit.Make("Explosive", go.transform, typeof(MeshRenderer));
			explosive.tag = "LowDamage";
			explosive.layer = 9;
			Box(explosive, Vector3.one * 2f, false);
			go.AddComponent<DistanceBoat>();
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
		// The surface the rays meet (the chunk lowers it by the 0.95 the ski's buoyancy keeps the hull above it).
		Box(water, new Vector3(20f, 1f, ChunkLength), false).center = new Vector3(0f, -0.5f, ChunkLength / 2);
		chunk.m_waterSurfaceColliderTransform = water.transform;
		for (int side = -1; side <= 1; side += 2)
		{
			GameObject wall = Marker(side < 0 ? "LeftWall" : "RightWall", go, side * 10.5f, ChunkLength / 2);
			wall.tag = Tags.cWall;
			wall.layer = 8;
			Box(wall, new Vector3(1f, 40f, ChunkLength), false);
		}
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

	/// <summary>
	/// Set 0: a row of coins, a gem and a jump ramp on the middle lane. Set 1: coins on lane 3. Both: a boat coming up the
	/// left lane, a boat waiting on the right bank to cross the river and an explosive boat on the right lane.
	/// </summary>
	static void ElementSet(GameObject go, int variant)
	{
		go.AddComponent<CTrackElementSet>();
		float coinX = variant == 0 ? 0f : 3f;
		for (int i = 0; i < 5; i++) Marker("Coin", go, coinX, 20f + 4f * i);
		CBoatInfo boat = Marker("Boat", go, 0f, 0f).AddComponent<CBoatInfo>();
		boat.m_laneType = 0;
		boat.m_from = 0.9f;
		boat.m_to = 0.1f;
		boat.m_speed = 5f;
		Marker("CrossingBoat", go, s_laneX[4], 60f).transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
		Marker("ExplosiveBoat", go, s_laneX[4], 100f);
		if (variant != 0) return;
		Marker("Gem", go, 0f, 45f);
		Marker("JumpRamp", go, 0f, 70f);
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
		chunkManager.transform.position = new Vector3(0f, Water, 0f);
		chunkManager.m_chunkPrefabs = new[] { Asset("Chunks/StPlain") };
		chunkManager.m_trackElementSetPrefabs = new[] { Asset("TrackElementSets/Set0"), Asset("TrackElementSets/Set1") };
		chunkManager.m_powerUpPrefabs = new[] { Asset("PowerUps/MegaCoins"), Asset("PowerUps/ScoreMultiplier"), Asset("PowerUps/CoinMagnet") };
		chunkManager.m_checkPointEndMarkerPrefab = Asset("Markers/CheckPointEnd");
		CStructureSetManager structures = SceneKit.Make<CStructureSetManager>("StructureSetManager", world.transform);
		structures.m_structurePrefabArray = new[] { Asset("Structures/eStructureTypeHouse"), Asset("Structures/eStructureTypeTower"), Asset("Structures/eStructureTypeTree") };
		structures.m_bridgePrefabArray = new GameObject[0];
		structures.m_maxStructureCopies = 4;
		CTrackElementPoolManager elements = SceneKit.Make<CTrackElementPoolManager>("TrackElementPoolManager", world.transform);
		elements.m_elementPrefabArray = new[] { Asset("TrackElements/Coin"), Asset("TrackElements/Gem"), Asset("TrackElements/JumpRamp"), Asset("TrackElements/Boat"), Asset("TrackElements/CrossingBoat"), Asset("TrackElements/ExplosiveBoat") };
		elements.m_maxElementCopies = new[] { 30, 5, 5, 5, 3, 3 };
		CEffectsManager effects = SceneKit.Make<CEffectsManager>("EffectsManager", world.transform);
		effects.m_collectableEfxPrefab = Asset("Effects/Collect");
		effects.m_invissibleEfxPrefab = Asset("Effects/Invisible");
		effects.m_boxExplotionEfxPrefab = Asset("Effects/BoxExplosion");
		effects.m_collectableEfxCopies = effects.m_maxInvissibleEfxCopies = effects.m_maxBoxExplotionEfxCopies = 2;

		BuildDangers(world.transform);
		GameController game = SceneKit.Make<GameController>("GameController", world.transform);
		game.m_jetSkiPrefabs = new GameObject[4];
		for (int i = 0; i < 4; i++) game.m_jetSkiPrefabs[i] = Asset("JetSkis/JetSki" + i);
		game.m_spawnPoint = SceneKit.Make("SpawnPoint", world.transform).transform;
		// On the middle lane, floating: the hull's bottom at the water line.
		game.m_spawnPoint.position = new Vector3(0f, Water + 0.5f, 2f);
		SceneKit.Make<CrashSceneController>("JetSkiCrashHandler", world.transform);
		GameObject camera = SceneKit.Make("Main Camera", world.transform, typeof(Camera), typeof(CBoatFollow));
		camera.tag = "MainCamera";

		BuildHud(ui.transform, camera.GetComponent<CBoatFollow>());
		world.SetActive(true);
		ui.SetActive(true);
	}

	/// <summary>
	/// The police patrol (three boats behind the ski: it must wake before the game controller spawns the ski) and the
	/// helicopter with its bomb and rocket, which "HelicopterAttack" sends in. The helicopter comes in 80 m ahead of the ski
	/// and, flying slower than it, drops its bomb about 40 m ahead of it a second after coming down to 6 m (a bomb falls at
	/// a fifth of the ski's speed: the ski meets it about 38 m on), or sets its rocket's target 5 m ahead (trailing, the
	/// target lands about 1 m ahead): either reaches a ski that keeps its lane.
	/// </summary>
	static void BuildDangers(Transform world)
	{
		PolicePatrol police = SceneKit.Make<PolicePatrol>("PolicePatrol", world);
		police.tag = Tags.cPolicePatrol;
		police.m_maskLayer = 1 << 8; // it rides the water
		police.m_patrolVehicles = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			police.m_patrolVehicles[i] = SceneKit.Fill(SceneKit.Make<PatrolVehicle>("PoliceBoat" + i, police.transform)).transform;
			police.m_patrolVehicles[i].localPosition = new Vector3(i == 0 ? -2.5f : i == 1 ? 2.5f : 0f, 0f, i == 2 ? -6f : -3f);
		}

		CHeli heli = SceneKit.Make("Helicopter", world, typeof(AudioSource)).AddComponent<CHeli>();
		heli.m_rocket = SceneKit.Make("Rocket", SceneKit.Make("HelicopterBody", heli.transform).transform);
		heli.m_bomb = SceneKit.Make("Bomb", heli.transform, typeof(Rigidbody));
		heli.m_bomb.layer = Tags.cBombLayer;
		heli.m_bomb.rigidbody.isKinematic = true;
		heli.m_bomb.transform.localPosition = new Vector3(0f, -0.09649456f, 0f);
		Box(heli.m_bomb, Vector3.one, false);
		Bomb bomb = heli.m_bomb.AddComponent<Bomb>();
		bomb.m_helicopter = heli.gameObject;
		bomb.m_explosion = SceneKit.Make("Explosion", heli.m_bomb.transform, typeof(ParticleSystem));
		heli.m_explosion = SceneKit.Make("Explosion", heli.transform, typeof(ParticleSystem), typeof(AudioSource));
		SceneKit.Fill(heli);
		heli.m_heightRange = new Vector2(6f, 12f);
		heli.m_dropDownSpeed = heli.m_goUpSpeed = 4f;
		heli.m_distanceFromBike = 80f;
		heli.m_attackWaitTimeBomb = new Vector2(1f, 1f);
		heli.m_attackWaitTimeRocket = new Vector2(2f, 3f);
		heli.m_postAttackWaitTime = heli.m_rockectTargetLaneChangeInterval = new Vector2(1f, 2f);
		heli.m_RocketDistance = 5f;
		heli.m_rocketSpeed = 15f;
		SceneKit.Make<HelicopterAttack>("HelicopterAttack", world);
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
		UIScene.Wire(play.m_rightNitroButton.gameObject, play.gameObject, "UseNitro");
		controller.m_inGameUIHandler = play;

		// The checkpoint HUD, shown in checkpoint mode only: its items come with the countdown's end.
		GameObject checkPoint = SceneKit.Make("CheckPointMenuSystem", root);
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
		// Its result screens: success (time, coins, stars; next, replay, home) and fail (replay, home, upgrade); both also lead to the leaderboards (below).
		CheckPointResultMenuHandler checkPointResult = SceneKit.Fill(checkPoint.AddComponent<CheckPointResultMenuHandler>());
		GameResultGetStatsCheckpoint stats = SceneKit.Fill(checkPointResult.checkPointResultMenuGO.AddComponent<GameResultGetStatsCheckpoint>());
		for (int i = 0; i < 3; i++) stats.m_stars.Add(SceneKit.Make<UISprite>("Star" + i, stats.transform));
		UIScene.Wire(stats.uiBtn_Next.gameObject, checkPoint, "OnPlayNextLevel");
		UIScene.Wire(stats.uiBtn_Replay.gameObject, checkPoint, "OnReplay");
		Buttons(checkPoint, checkPointResult.checkPointResultMenuGO, "OnHome");
		Buttons(checkPoint, checkPointResult.checkPointResultFailedGO, "OnReplay", "OnHome", "OnUpgrade");
		checkPointResult.checkPointResultMenuGO.SetActive(false);
		checkPointResult.checkPointResultFailedGO.SetActive(false);
		controller.m_checkPointUIHandler = checkPointHud;

		CommonScreenHandler screens = SceneKit.Fill(SceneKit.Make<CommonScreenHandler>("CommonScreenHandler", root));
		SceneKit.Make<UILabel>("Countdown", screens.countdownScreen.transform);
		foreach (GameObject screen in new[] { screens.avoidItemsScreen, screens.collectItemsScreen, screens.checkpointTutorialScreen, screens.ObjectiveHudGO, screens.m_exitConfirmationScreen, screens.m_restartConfirmationScreen })
			screen.SetActive(false);
		// A new player's tutorials, each closed by its button.
		Button(screens.gameObject, screens.collectItemsScreen, "Close", "DisableCollectItemsScreen");
		Button(screens.gameObject, screens.avoidItemsScreen, "Close", "DisableAvoidItemsScreen");
		Button(screens.gameObject, screens.checkpointTutorialScreen, "Close", "DisableCheckpointTutorialScreen");
		HudObjectivesGetStats objectives = SceneKit.Fill(screens.ObjectiveHudGO.AddComponent<HudObjectivesGetStats>());
		for (int i = 0; i < 3; i++)
		{
			ObjectiveCell cell = SceneKit.Fill(SceneKit.Make<ObjectiveCell>("Objective" + i, objectives.m_ObjectiveGO.transform));
			cell.m_skipButton.AddComponent<OnSkipObjective>();
			objectives.m_objectives.Add(cell);
		}

		// The pause/result screen (score, coins, distance, sharing with its connection-fail popup), the save-me offer with the
		// gems owned, the buy-gems prompt and the sensitivity question; their buttons wired to the handlers' public methods.
		// The result screens' Leaderboard buttons go to the common screen handler.
		GameResultMenuHandler result = SceneKit.Fill(SceneKit.Make<GameResultMenuHandler>("GameResultMenuHandler", root));
		result.saveMeTimerBar.gameObject.AddComponent<UISprite>().width = 200;
		SceneKit.Fill(result.saveMeMenuGO.AddComponent<SavemeGetStats>());
		SceneKit.Fill(result.gameResultMenuGO.AddComponent<GameResultGetStats>());
		ShareGameStates share = SceneKit.Fill(result.gameResultMenuGO.AddComponent<ShareGameStates>());
		Buttons(result.gameObject, play.gameObject, "OnPause");
		Buttons(result.gameObject, result.saveMeMenuGO, "OnSaveMe");
		Buttons(result.gameObject, result.buyGemsMenuGO, "OnAcceptBuyGems", "OnDeclinBuyGems");
		Buttons(result.gameObject, result.gameResultMenuGO, "OnResume", "OnRestart", "OnHome", "OnUpgrade");
		Buttons(result.gameResultMenuGO, result.gameResultMenuGO, "OnFacebookBtnClick"); // the tweet button ShareGameStates wires itself
		Button(result.gameResultMenuGO, share.m_internetConnectionnFailScreen, "OK", "OnConfirmConnectionFail");
		share.m_internetConnectionnFailScreen.SetActive(false);
		foreach (GameObject screen in new[] { result.gameResultMenuGO, checkPointResult.checkPointResultMenuGO, checkPointResult.checkPointResultFailedGO })
			Button(screens.gameObject, screen, "Leaderboard", "GotoLeaderBoardScreeen");
		foreach (GameObject screen in new[] { result.gameResultMenuGO, result.saveMeMenuGO, result.buyGemsMenuGO, result.sensivityControlScreenGO })
			screen.SetActive(false);

		// After the run: the objectives summary, then the level-up panel when all are done; each closes with its OK.
		ObjectiveCompleteSuccessPanel levelUp = SceneKit.Fill(SceneKit.Make<ObjectiveCompleteSuccessPanel>("ObjectiveCompleteSuccessPanel", root));
		SceneKit.Make<ObjectiveCompleteSuccessOK>("OK", levelUp.transform).m_completePanelRef = levelUp;
		ObjectiveCompletePanel summary = SceneKit.Make<ObjectiveCompletePanel>("ObjectiveCompletePanel", root);
		summary.m_completeSuccessPanelGORef = levelUp.gameObject;
		SceneKit.Make<ObjectiveCompleteOK>("OK", summary.transform).m_completePanelRef = summary;
		summary.m_objectiveCompleteCells = new ObjectiveCompleteCell[3];
		for (int i = 0; i < 3; i++)
			summary.m_objectiveCompleteCells[i] = SceneKit.Fill(SceneKit.Make<ObjectiveCompleteCell>("Objective" + i, summary.transform));
		controller.m_completePanelRef = summary;
		controller.m_completeSuccessPanelRef = levelUp;
		summary.gameObject.SetActive(false);
		levelUp.gameObject.SetActive(false);
	}

	/// <summary>Buttons under a screen, named after their handlers ("OnHome" gives "Home"), each tap sending its handler to the target.</summary>
	static void Buttons(GameObject target, GameObject screen, params string[] handlers)
	{
		foreach (string handler in handlers) Button(target, screen, handler.Substring(2), handler);
	}

	static void Button(GameObject target, GameObject screen, string name, string handler)
	{
		UIScene.Wire(SceneKit.Make(name, screen.transform), target, handler);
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
	/// A new player's first endless race, once the menu's endless button has loaded it: the countdown, then the distance,
	/// score, coins and health printed as they change (the score and distance each 100 m), with the tutorials (each closed
	/// by its button as it comes), the banners the HUD shows and the helicopter's attacks (the nitro taken under one when it
	/// is full), until the ski is wrecked; then the run's end: the save-me offer left to run out, the objectives and the
	/// result screen.
	/// </summary>
	public static void Tour()
	{
		PlayUIHandler hud = UnityEngine.Object.FindObjectOfType<PlayUIHandler>();
		CommonScreenHandler screens = UnityEngine.Object.FindObjectOfType<CommonScreenHandler>();
		UILabel countdown = screens.countdownScreen.GetComponentInChildren<UILabel>();
		UILabel banner = hud.m_uiNotification.m_objectiveUINotification.m_text, eventBanner = hud.m_uiNotification.m_powerUpUINotification.m_text;
		CHeli heli = GameObject.Find("World").transform.Find("Helicopter").GetComponent<CHeli>();
		string shown = "", lastCountdown = "";
		string[] said = { "", "" };
		int lastHundred = -1;
		for (int frame = 0; frame < 30 * 90; frame++)
		{
			bool heliWasLive = heli.gameObject.activeSelf;
			Run(1f / 30f);
			if (heli.gameObject.activeSelf && !heliWasLive)
				Console.WriteLine("Helicopter: " + (heli.m_attackType == CHeli.eAttackType.AT_DROP_BOMB ? "bomb" : "rocket"));
			// Under an attack, the nitro when it is full (the ski takes it only when not in a jump).
			if (heli.m_state == CHeli.eHeliStates.HS_ATTACK && hud.m_rightNitroButton.isEnabled && !ControlSystem.SharedInstance().IsNitroActive())
			{
				hud.m_rightNitroButton.SendMessage("OnClick");
				if (ControlSystem.SharedInstance().IsNitroActive()) Console.WriteLine("Nitro under the attack");
			}
			if (countdown.gameObject.activeInHierarchy)
			{
				if (countdown.text != lastCountdown) Console.WriteLine("Countdown: " + (lastCountdown = countdown.text));
				continue;
			}
			foreach (GameObject tutorial in new[] { screens.collectItemsScreen, screens.avoidItemsScreen })
			{
				if (!tutorial.activeSelf) continue;
				Console.WriteLine("Tutorial: " + tutorial.name + ", closed");
				tutorial.transform.Find("Close").gameObject.SendMessage("OnClick");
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

		GameResultMenuHandler menu = UnityEngine.Object.FindObjectOfType<GameResultMenuHandler>();
		Console.WriteLine("Save me? " + (menu.saveMeMenuGO.activeSelf ? "offered, no gems" : "-"));
		Run(4.5f);
		ObjectiveCompletePanel summary = UnityEngine.Object.FindObjectOfType<ObjectiveCompletePanel>();
		foreach (ObjectiveCompleteCell cell in summary.m_objectiveCompleteCells)
			Console.WriteLine("Objective: " + cell.m_label.text + (cell.m_checkmark.enabled ? ", done" : ", " + cell.m_remainingLabel.text));
		summary.transform.Find("OK").gameObject.SendMessage("OnClick");
		Run(1.5f);
		GameResultGetStats result = menu.gameResultMenuGO.GetComponent<GameResultGetStats>();
		Console.WriteLine("Result: score " + result.uilbl_Score.text + ", coins " + result.uilbl_Coins.text + ", distance " + result.uilbl_Distance.text + " m");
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
	/// overlapping another box (boxes taken as axis-aligned), the messages Unity would send are delivered. A falling
	/// bomb that reaches the river bed is told of its landing.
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

		// A dropped bomb that misses the ski falls through the water onto the river bed and stays there.
		foreach (Bomb bomb in UnityEngine.Object.FindObjectsOfType<Bomb>())
		{
			if (bomb.rigidbody.isKinematic || bomb.m_hasHitTheGround || bomb.transform.position.y > RiverBed) continue;
			bomb.rigidbody.velocity = Vector3.zero;
			bomb.SendMessage("OnCollisionEnter", new Collision(), SendMessageOptions.DontRequireReceiver);
		}
	}

	static bool Overlap(BoxCollider a, BoxCollider b)
	{
		Vector3 d = a.transform.TransformPoint(a.center) - b.transform.TransformPoint(b.center);
		Vector3 reach = (Vector3.Scale(a.size, a.transform.lossyScale) + Vector3.Scale(b.size, b.transform.lossyScale)) * 0.5f;
		return Mathf.Abs(d.x) < reach.x && Mathf.Abs(d.y) < reach.y && Mathf.Abs(d.z) < reach.z;
	}
	#endregion
}
