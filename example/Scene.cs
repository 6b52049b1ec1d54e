// The scene, as a Unity scene file would hold it: the objects, their components and the inspector values.
// The host builds it before the first frame; the game's own code then starts itself (GameManager.Start).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Scene
{
	static GameObject root, props;

	public static void Build()
	{
		Host.Reset();
		root = new GameObject("Scene");
		// The root stays inactive while the tree is built and is activated only at the end of
		// Build, so every reference and inspector value below is assigned before any component
		// sees its object become active.
		root.SetActive(false);

		GameObject managers = Obj("Managers", root);
		GameManager gameManager = Obj("GameManager", managers).AddComponent<GameManager>();
		Obj("DataManager", managers).AddComponent<DataManager>();
		Obj("LoadingManager", managers).AddComponent<LoadingManager>().timeForDownloadXml = 10;
		Obj("InputManager", managers).AddComponent<InputManager>();
		Obj("AdManager", managers).AddComponent<AdManager>();
		AchievementManager achievements = Obj("AchievementManager", managers).AddComponent<AchievementManager>();
		// Only lines that contain '|' become objectives: the text before the first '|' is the name
		// and the text after it, trimmed, is the description; for example "Jumper|Jump ten times"
		// gives Name "Jumper" and Description "Jump ten times". Splitting on '\n' alone leaves a
		// trailing '\r' on each line, which Trim removes from the description but not from the
		// name; any text after a second '|' is dropped.
		achievements.Achievements = Resource("Achievements.txt").Split('\n').Where(l => l.Contains("|"))
			.Select(l => new Achievement { Name = l.Split('|')[0], Description = l.Split('|')[1].Trim() }).ToArray();
		Obj("DifficultyManager", managers).AddComponent<DifficultyManager>().settingsXML = Text("DefaultSettings.xml");
		LDT ldt = Obj("LDT", managers).AddComponent<LDT>();
		ldt.obstacleWithPowerUps = Text("AllObstacles.xml");
		ldt.TeeSettings = Text("WallTee.xml");
		ldt.turnsSettings = Text("Turns.xml");
		ldt.StrightOnlySettings = Text("StraightOnly.xml");
		ldt.BreakableObstacleOnlySettings = Text("BreakableOnly.xml");
		ldt.RooftopOnly = Text("RooftopOnly.xml");

		// Menus, runner and small components are built in this order under the same inactive root;
		// BuildRunner needs the GameManager created above to hand it the run start and the player.
		BuildMenus(managers);
		BuildRunner(gameManager);
		BuildSmallComponents();

		root.SetActive(true);
	}

	#region menus
	static void BuildMenus(GameObject managers)
	{
		MenuManager menuManager = Obj("MenuManager", managers).AddComponent<MenuManager>();
		GameObject ui = Obj("UI Root", root);

		// Menu returns the menu's GameObject and hands out the added menu component through the
		// out parameter, so the lines below can both parent children to the object and fill the
		// component's fields.
		GameObject main = Menu<MainMenuScript>(ui, "MainMenu", out MainMenuScript mainMenu);
		GameObject moreApps = Obj("MoreAppsBtn", main);
		mainMenu.MoreCoinsButton = moreApps.AddComponent<UIImageButton>();
		mainMenu.moreAppLable = Label(moreApps, "MoreAppsLabel");
		// These five buttons get only a child "Caption" label showing their own name and no tween,
		// unlike the buttons made by Buttons.
		foreach (string button in new[] { "Play", "Objectives", "Stats", "Store", "Options" })
			Label(Obj(button + "Btn", main), "Caption", button);

		GameObject stats = Menu<StatsMenuScript>(ui, "StatsMenu", out StatsMenuScript statsMenu);
		statsMenu.AllMenuButtons = Buttons(stats, "BackBtn");
		statsMenu.remainingCoins = Value(stats, "RemainingCoins");
		statsMenu.multiplayer = Value(stats, "Multiplier");
		statsMenu.highestScore = Value(stats, "HighestScore");
		statsMenu.longestRun = Value(stats, "LongestRun");
		statsMenu.mostCoins = Value(stats, "MostCoins");
		statsMenu.totalGames = Value(stats, "TotalGames");
		statsMenu.totalDistance = Value(stats, "TotalDistance");
		statsMenu.totalCoins = Value(stats, "TotalCoins");
		statsMenu.totalScore = Value(stats, "TotalScore");
		statsMenu.FlurryID = Label(stats, "FlurryID");

		GameObject store = Menu<StoreMenuScript>(ui, "StoreMenu", out StoreMenuScript storeMenu);
		storeMenu.AllMenuButtons = Buttons(store, "BackBtn", "GetMoreCoinsBtn");
		storeMenu.TotalCoins = Value(store, "TotalCoins");
		GameObject storeScroll = Obj("Scroll", store);
		storeMenu.scrollMenu = storeScroll.AddComponent<UIDraggablePanel>();
		List<UILabel> priceLabels = new List<UILabel>();
		List<GameObject> markers = new List<GameObject>();
		// Each call adds one store row under the scroll with its four labels and appends its price
		// label and a new CoinMarker object to the two lists. Indexes of coinRequiredLable and
		// coinRequiredMarker therefore follow call order: 0 to 7 for the eight named rows, 8 to 11
		// for Character0 to Character3.
		Func<string, MultipleDataHandlerScript> row = name =>
		{
			GameObject item = Obj(name, storeScroll);
			MultipleDataHandlerScript data = item.AddComponent<MultipleDataHandlerScript>();
			data.countLabel = Label(item, "Count");
			data.priceLabel = Label(item, "Price");
			data.statusLabel = Label(item, "Status");
			data.descriptionLabel = Label(item, "Description");
			priceLabels.Add(data.priceLabel);
			markers.Add(Obj("CoinMarker", item));
			return data;
		};
		storeMenu.Resurrection = row("Resurrection");
		storeMenu.Boost = row("Boost");
		storeMenu.MegaBoost = row("MegaBoost");
		storeMenu.MegaCoinObject = row("MegaCoin");
		storeMenu.Magnet = row("Magnet");
		storeMenu.InvisibilityObject = row("Invisibility");
		storeMenu.BoostValue = row("BoostValue");
		storeMenu.CoinValue = row("CoinValue");
		storeMenu.AllCharacter = Enumerable.Range(0, 4).Select(i => row("Character" + i)).ToArray();
		// These prices match the default characterPrices in DataManager, indexed by character.
		storeMenu.AllCharacterPurchaseAmount = new[] { 0, 5000, 10000, 20000 };
		// Six fractions from 0 to 1 in steps of 0.2.
		storeMenu.progressBarPoints = new[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f, 1f };
		storeMenu.coinRequiredLable = priceLabels.ToArray();
		storeMenu.coinRequiredMarker = markers.ToArray();

		GameObject more = Menu<MoreCoinMenuScript>(ui, "MoreCoinsMenu", out MoreCoinMenuScript moreMenu);
		moreMenu.AllMenuButtons = Buttons(more, "BackBtn");
		moreMenu.coinsCounter = Value(more, "CoinsCounter");
		GameObject moreScroll = Obj("Scroll", more, new Vector3(0, 100, 0));
		moreMenu.moreMenuScroll = moreScroll.AddComponent<UIDraggablePanel>();
		GameObject grid = Obj("Grid", moreScroll);
		moreMenu.moreScrollUIGrid = grid.AddComponent<UIGrid>();
		moreMenu.moreScrollUIGrid.cellHeight = 100;
		moreMenu.FreeOfferTitle = Obj("0 FreeOfferTitle", grid);
		moreMenu.FacebookPackage = Obj("1 FacebookPackage", grid);
		moreMenu.TwitterPackage = Obj("2 TwitterPackage", grid);
		moreMenu.VideoAdd = Obj("3 VideoAdd", grid);
		// Packages 1 to 4 get the grid names "4 CoinsPackage1" to "7 CoinsPackage4" after the four
		// fixed entries 0 to 3, and price captions from i * 2 - 1: i = 1 gives "$1.99", i = 4
		// gives "$7.99".
		moreMenu.PackagesPriceLable = Enumerable.Range(1, 4)
			.Select(i => Label(Obj((3 + i) + " CoinsPackage" + i, grid), "Price", "$" + (i * 2 - 1) + ".99")).ToArray();
		menuManager.moreCoinsMenuRef = moreMenu;

		// One row template serves both objectives menus (objectivePrefab on 211 and 218); its
		// marker label shows "Completed" and is handed over as a GameObject.
		GameObject objectiveRow = Host.Prefab("ObjectiveRow");
		ConditionBasedObjectEnablerScript rowScript = objectiveRow.AddComponent<ConditionBasedObjectEnablerScript>();
		objectiveRow.AddComponent<UIDragPanelContents>();
		rowScript.titleLabel = Label(objectiveRow, "Title");
		rowScript.descriptionLabel = Label(objectiveRow, "Description");
		rowScript.earnedMarker = Label(objectiveRow, "EarnedMarker", "Completed").gameObject;

		GameObject objectives = Menu<ObjectivesMenuScript>(ui, "ObjectivesMenu", out ObjectivesMenuScript objectivesMenu);
		objectivesMenu.AllMenuButtons = Buttons(objectives, "BackBtn");
		GameObject objectivesScroll = Obj("Scroll", objectives);
		objectivesMenu.scrollMenu = objectivesScroll.AddComponent<UIDraggablePanel>();
		objectivesMenu.objectiveParent = Obj("Grid", objectivesScroll).AddComponent<UIGrid>();
		objectivesMenu.objectivePrefab = objectiveRow;

		GameObject completed = Menu<ObjectivesCompletedMenuScript>(ui, "ObjectivesCompletedMenu", out ObjectivesCompletedMenuScript completedMenu);
		completedMenu.AllMenuButtons = Buttons(completed, "NextBtn");
		GameObject completedScroll = Obj("Scroll", completed);
		completedMenu.scrollMenu = completedScroll.AddComponent<UIDraggablePanel>();
		// The chained assignment gives the completed menu one grid under both fields.
		completedMenu.objectiveParent = completedMenu.objScrollGrid = Obj("Grid", completedScroll).AddComponent<UIGrid>();
		completedMenu.objectivePrefab = objectiveRow;
		completedMenu.nextObjectiveTitle = Value(completed, "NextObjectiveTitle");
		completedMenu.nextObjectiveDetail = Value(completed, "NextObjectiveDetail");
		completedMenu.multipler = Value(completed, "Multiplier");

		GameObject restart = Menu<RestartMenuScript>(ui, "RestartMenu", out RestartMenuScript restartMenu);
		// AllMenuButtons keeps the order of the names passed in, which the next line relies on:
		// index 4 is the tween of "TweetBtn".
		restartMenu.AllMenuButtons = Buttons(restart, "MainMenuBtn", "RunAgainBtn", "GameCenterBtn", "StoreBtn", "TweetBtn");
		restartMenu.TwitterBtn = restartMenu.AllMenuButtons[4];
		restartMenu.FreeGamesBtn = Obj("FreeGamesBtn", restart);
		Label(restartMenu.FreeGamesBtn, "Caption", "FreeGames");
		restartMenu.deathDetail = Value(restart, "DeathDetail");
		restartMenu.thisRunScore = Value(restart, "RunScore");
		restartMenu.thisRunDistance = Value(restart, "RunDistance");
		restartMenu.thisRunCoins = Value(restart, "RunCoins");
		restartMenu.multiplyer = Value(restart, "Multiplier");
		restartMenu.ninjacelerateObject = Obj("NinjacelerateBtn", restart);
		Label(restartMenu.ninjacelerateObject, "Caption", "Ninjacelerate");
		restartMenu.CanPurchaseObject = Obj("CanPurchase", restart);
		restartMenu.CanPurchaseLable = Label(restartMenu.CanPurchaseObject, "CanPurchaseLabel");

		GameObject options = Menu<OptionsMenuScript>(ui, "OptionsMenu", out OptionsMenuScript optionsMenu);
		optionsMenu.AllMenuButtons = Buttons(options, "BackBtn", "TutorialBtn");
		optionsMenu.tutorialStateLabel = Label(options, "TutorialState");

		GameObject qa = Menu<QAMenuScript>(ui, "QAMenu", out QAMenuScript qaMenu);
		qaMenu.AllMenuButtons = Buttons(qa, "BackBtn");

		GameObject pause = Menu<PauseMenuScript>(ui, "PauseMenu", out PauseMenuScript pauseMenu);
		pauseMenu.AllMenuButtons = Buttons(pause, "ResumeBtn", "RestartBtn", "MainMenuBtn");

		GameObject continueObj = Menu<ContinueMenuScript>(ui, "ContinueMenu", out ContinueMenuScript continueMenu);
		continueMenu.AllMenuButtons = Buttons(continueObj, "ContinueBtn", "GiveUpBtn");
		continueMenu.priceLabel = Label(continueObj, "Price");

		GameObject boost = Menu<PreGameBoostMenuScript>(ui, "PreGameBoostMenu", out PreGameBoostMenuScript boostMenu);
		boostMenu.AllMenuButtons = Buttons(boost, "NinjaDashBtn", "NinjaSprintBtn", "StartBtn", "BackBtn");
		boostMenu.ninjaDashCountLabel = Label(boost, "NinjaDashCount");
		boostMenu.ninjaSprintCountLabel = Label(boost, "NinjaSprintCount");

		GameObject hud = Obj("HUDMenu", ui);
		HUDMenuScript hudMenu = hud.AddComponent<HUDMenuScript>();
		hudMenu.distanceLabel = Label(hud, "Distance");
		hudMenu.scoreLabel = Label(hud, "Score");
		hudMenu.coinsLabel = Label(hud, "Coins");
		hudMenu.messageLabel = Label(hud, "Message");
		hudMenu.arrowLabel = Label(hud, "Arrow");
		hudMenu.pauseButton = Obj("PauseBtn", hud);
		hudMenu.SkipTutorialBtn = Obj("SkipTutorialBtn", hud);
		Label(hudMenu.SkipTutorialBtn, "Caption", "Skip");
		hudMenu.boostSprite = Obj("BoostSprite", hud);
		hudMenu.megaBoostSprite = Obj("MegaBoostSprite", hud);
		hudMenu.dustObject = Obj("Dust", hud);
		hudMenu.tiltedPhoneObject = Obj("TiltedPhone", hud);
		hudMenu.flyingCoinsObj = Obj("FlyingCoins", hud).AddComponent<FlyingCoins>();
		// Both boost sprites start hidden.
		hudMenu.boostSprite.SetActive(false);
		hudMenu.megaBoostSprite.SetActive(false);
		menuManager.hudRef = hudMenu;

		GameObject popup = Obj("PopUp", ui);
		PopUpMenuScript popupMenu = popup.AddComponent<PopUpMenuScript>();
		popupMenu.titleLabel = Label(popup, "Title");
		popupMenu.messageLabel = Label(popup, "Message");
		popupMenu.yesButton = Obj("YesBtn", popup);
		popupMenu.yesLabel = Label(popupMenu.yesButton, "Caption");
		popupMenu.noButton = Obj("NoBtn", popup);
		popupMenu.noLabel = Label(popupMenu.noButton, "Caption");
		popupMenu.okButton = Obj("OkBtn", popup);
		popupMenu.okLabel = Label(popupMenu.okButton, "Caption");
		menuManager.popupRef = popupMenu;
	}

	/// <summary>A menu object with its open tween, which calls the menu's TweenFinished at its end.</summary>
	static GameObject Menu<T>(GameObject parent, string name, out T menu) where T : Menu
	{
		// The tween is made disabled, moving the menu from y = -640 up to its place; at its end it
		// sends "TweenFinished" to this same object, where the menu component receives it.
		GameObject go = Obj(name, parent);
		menu = go.AddComponent<T>();
		TweenPosition tween = go.AddComponent<TweenPosition>();
		tween.from = new Vector3(0, -640, 0);
		tween.to = Vector3.zero;
		tween.eventReceiver = go;
		tween.callWhenFinished = "TweenFinished";
		tween.enabled = false;
		return go;
	}

	/// <summary>
	/// Each name becomes a child button whose caption is the name without "Btn" (for example
	/// "RunAgainBtn" shows "RunAgain") and a disabled 0.2-second position tween; the tweens come
	/// back in the order of the names.
	/// </summary>
	static UITweener[] Buttons(GameObject menu, params string[] names)
	{
		return names.Select(n =>
		{
			GameObject button = Obj(n, menu);
			Label(button, "Caption", n.Replace("Btn", string.Empty));
			TweenPosition tween = button.AddComponent<TweenPosition>();
			tween.duration = 0.2f;
			tween.enabled = false;
			return (UITweener)tween;
		}).ToArray();
	}

	/// <summary>
	/// A label's text defaults to empty, and Show skips empty or blank labels, so such a label
	/// stays out of the output until game code fills it.
	/// </summary>
	static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The UILabel sits on the same object as the ValueEditScript rather than on a child, so Show
	/// lists it under the object's own path.
	/// </summary>
	static ValueEditScript Value(GameObject parent, string name)
	{
		GameObject go = Obj(name, parent);
		ValueEditScript value = go.AddComponent<ValueEditScript>();
		value.label = go.AddComponent<UILabel>();
		return value;
	}
	#endregion

	#region runner
	/// <summary>
	/// Segments are chained by position: Seg0 at z 0 with length 40 ends with its Next point at
	/// world z 40, where Seg1 starts; Seg1 (30 long) ends at 70, where Seg2 starts.
	/// </summary>
	static void BuildRunner(GameManager gameManager)
	{
		GameObject world = Obj("World", root);
		Obj("PowerUpsManager", world).AddComponent<PowerUpsManager>();
		Obj("PowerUpEffectManager", world).AddComponent<PowerUpEffectManager>();
		Obj("SoundsManager", world).AddComponent<SoundsManager>();
		Obj("TutorialManager", world).AddComponent<TutorialManager>();
		Obj("LoadGameScene", world).AddComponent<LoadGameSceneWithProgressScript>();
		SimpleLoadingScreen loading = Obj("LoadingScreen", world).AddComponent<SimpleLoadingScreen>();
		loading.screen = Obj("Screen", loading.gameObject);
		Label(loading.screen, "LoadingLabel", "Loading...");
		loading.screen.SetActive(false);
		GameObject cam = Obj("Main Camera", world);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();

		GameObject enemy = Obj("Enemy", world);
		enemy.AddComponent<EnemiesHandlerScript>();
		enemy.AddComponent<TripHandlerScript>();
		Obj("Shadow", world).AddComponent<Shadow>();

		GameObject track = Obj("Track", world);
		SegmentsGenerator gen = track.AddComponent<SegmentsGenerator>(); 

		// The run start is the point where the player object is also created (416); the tutorial
		// start lies on the tutorial track at x = -50.
		gameManager.runStart = Obj("RunStart", world, new Vector3(10, 1, 2)).transform;
		gameManager.tutorialStart = Obj("TutorialStart", world, new Vector3(-50, 1, 2)).transform;

		// seg0: straight 0..40 with coin at 10, jump obstacle at 25, slide obstacle at 36
		Segment s0 = Seg(track, "Seg0", new Vector3(10, 0, 0), 40);
		Piece<InteractiveItem>(s0, "Coin", new Vector3(0, 1, 10), new Vector3(1, 1, 1));
		Piece<Obstacle>(s0, "JumpObstacle", new Vector3(0, 0.25f, 25), new Vector3(3, 0.5f, 1)).mainActionForDeathAnimation = Obstacle.ObstacleAvoidanceActions.Jump;
		Piece<Obstacle>(s0, "SlideObstacle", new Vector3(0, 2.1f, 36), new Vector3(3, 1.8f, 1)).mainActionForDeathAnimation = Obstacle.ObstacleAvoidanceActions.Slide;
		// seg1: straight 40..70 with right wall run trigger 45..60
		Segment s1 = Seg(track, "Seg1", new Vector3(10, 0, 40), 30);
		// Centred at local z 8 and 6 deep, the wall trigger covers local z 5 to 11 of Seg1, world
		// z 45 to 51. The wall's start and end points sit at local z 8 and 22, which is world z 48
		// and 62 at x = 11.5 and height 2.5.
		RunOnWallTrigger wall = Piece<RunOnWallTrigger>(s1, "WallTrigger", new Vector3(0, 1, 8), new Vector3(4, 2, 6));
		wall.wallSide = RunOnWallTrigger.WallSide.RightSide;
		wall.wallStart = Obj("WallStart", s1.gameObject, new Vector3(1.5f, 2.5f, 8)).transform;
		wall.wallEnd = Obj("WallEnd", s1.gameObject, new Vector3(1.5f, 2.5f, 22)).transform;
		// seg2: right turn: 70..90 pivot at 85, no tripping on it
		Segment s2 = Seg(track, "Seg2", new Vector3(10, 0, 70), 20, 10);
		s2.segmentType = Segment.SegmentTypes.RightTurn;
		s2.turnDirection = Segment.TurnDirections.Right;
		// The pivot trigger at local z 15 lies at world z 85, the z at which Seg3 begins.
		GameObject pivot = Obj("Pivot", s2.gameObject, new Vector3(0, 1, 15));
		BoxCollider pb = pivot.AddComponent<BoxCollider>(); pb.isTrigger = true; pb.size = new Vector3(4, 4, 4);
		s2.Pivot = pivot.transform;
		// The exit point moves from the segment's end to the pivot, shifted 3 along x and facing
		// +x, giving world (13, 0, 85), where Seg3 is placed.
		s2.NextSegmentPoints[0].localPosition = new Vector3(3, 0, 15);
		s2.NextSegmentPoints[0].forward = new Vector3(1, 0, 0);
		// The 1-deep death trigger at local z 19.5 sits just before Seg2's end at 20, past the
		// pivot.
		Piece<DeathTrigger>(s2, "FallAtTurn", new Vector3(0, 1, 19.5f), new Vector3(4, 4, 1)).deathType = Player.DeathType.FallAtTurn;
		// A box of 10 by 20 centred at local z 10 covers all of Seg2.
		Piece<DisableTrippingTrigger>(s2, "NoTripAtTurn", new Vector3(0, 1, 10), new Vector3(10, 4, 20));
		// seg3 along +x from x=13 at z=85
		Segment s3 = Seg(track, "Seg3", new Vector3(13, 0, 85), 30);
		s3.transform.forward = new Vector3(1, 0, 0);
		// This replaces the box that Seg made, putting the 30 length on x.
		BoxCollider b3 = s3.GetComponent<BoxCollider>(); b3.center = new Vector3(15, 1, 0); b3.size = new Vector3(30, 4, 6);
		// Seg3 is handed to the generator as lastSegment; the inactive straight template below is
		// handed over as straightSegmentTemplate.
		gen.lastSegment = s3;
		// template along +x
		Segment tpl = Seg(track, "StraightTemplate", new Vector3(0, 0, -100), 30);
		tpl.transform.forward = new Vector3(1, 0, 0);
		BoxCollider bt = tpl.GetComponent<BoxCollider>(); bt.center = new Vector3(15, 1, 0); bt.size = new Vector3(30, 4, 6);
		// Inactive, the template takes no part in the track built here.
		tpl.gameObject.SetActive(false);
		gen.straightSegmentTemplate = tpl;

		// the tutorial: its lessons in the order the runner meets them, 12 apart from z = 20, a jump obstacle in
		// the Jump lesson; the run passes 250 m in the bonus-meter lessons
		GameObject tut = Obj("TutorialTrack", track);
		Seg(tut, "TutStart", new Vector3(-50, 0, 0), 16);
		// The 22 names must match TutorialSegment.LessonTypes exactly; Enum.Parse throws during
		// Build on any name it does not know.
		string[] lessons = ("StartTurnLesson TurnLeft TurnRight EndTurnLesson StartJumpLesson Jump EndJumpLesson"
			+ " StartSlideLesson Slide EndSlideLesson StartTiltLesson EndTiltLesson StartWallRunLesson RightWallRun"
			+ " EndWallRunLesson StartBreakableObstacleLesson EndBreakableObstacleLesson StartBonusMeterLesson"
			+ " BonusMeter EndBonusMeterLesson FinalWords TutorialEnd").Split(' ');
		// Lesson i is named "Lesson" + (i + 1) and placed at z = 20 + 12 * i: Lesson1 at z 20,
		// Lesson22 at z 272, and "Jump" (i = 5) at z 80, with its obstacle at the lesson's origin.
		for (int i = 0; i < lessons.Length; i++)
		{
			TutorialSegment lesson = Lesson(tut, "Lesson" + (i + 1), new Vector3(-50, 0, 20 + 12 * i),
				(TutorialSegment.LessonTypes)Enum.Parse(typeof(TutorialSegment.LessonTypes), lessons[i]));
			if (lessons[i] == "Jump")
				Piece<Obstacle>(lesson, "JumpObstacle", new Vector3(0, 0.25f, 0), new Vector3(3, 0.5f, 1));
		}
		// a raised stretch on it: the generator's height variation lifts the platforms of two variable-height
		// segments, their fill gaps close the step up from the ground and the step down to it
		gen.CurrentHeightVariation = 2;
		// The first segment's fill gap is at its start (local z 0) and the second's at its end
		// (local z 12, world z 124), so the gaps sit at the step up and the step down.
		// AdjustableFillGap stretches its filler to the height difference and centres it between
		// the two heights: a change from 0 to 2 gives a height of 2 and a y of its base plus 1.
		VariableHeightSegment raised = Raised(tut, "RaisedSeg1", new Vector3(-50, 0, 100), 0);
		VariableHeightSegment raisedEnd = Raised(tut, "RaisedSeg2", new Vector3(-50, 0, 112), 12);
		// The second segment is linked to the first as the start of the continuous stretch and is
		// marked as its end.
		raisedEnd.beginContinousSegment = raised;
		raisedEnd.isEndContinousSegment = true;
		GameObject player = Obj("Player", world, new Vector3(10, 1, 2));
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		PlayerController pc = player.AddComponent<PlayerController>();
		pc.cameraTarget = Obj("CameraTarget", world).transform;
		pc.camDist = 5;
		pc.MaxSpeed = 20;
		pc.IncreaseSpeed = true;
		Player pl = player.AddComponent<Player>();
		// Only two character transforms are created under the player.
		pl.Characters = new[] { Obj("Character0", player).transform, Obj("Character1", player).transform };
		gameManager.Player = pl;
	}

	/// <summary>
	/// Each lesson gets a trigger box 6 wide, 4 high and 8 deep, centred on its origin, and one
	/// Next point at local z 4, the front edge of that box.
	/// </summary>
	static TutorialSegment Lesson(GameObject parent, string name, Vector3 pos, TutorialSegment.LessonTypes type)
	{
		GameObject go = Obj(name, parent, pos);
		TutorialSegment t = go.AddComponent<TutorialSegment>();
		t.lessonType = type;
		BoxCollider b = go.AddComponent<BoxCollider>(); b.isTrigger = true; b.size = new Vector3(6, 4, 8);
		t.NextSegmentPoints.Add(Obj("Next", go, new Vector3(0, 0, 4)).transform);
		return t;
	}

	/// <summary>A variable-height segment, 12 long, with its platform and its fill gap at gapZ.</summary>
	static VariableHeightSegment Raised(GameObject parent, string name, Vector3 pos, float gapZ)
	{
		GameObject go = Obj(name, parent, pos);
		VariableHeightSegment s = go.AddComponent<VariableHeightSegment>();
		s.objectsToBeMoved = new[] { Obj("Platform", go, new Vector3(0, 0, 6)).transform };
		s.adjustableFillGap = Obj("FillGap", go, new Vector3(0, 0, gapZ)).AddComponent<AdjustableFillGap>();
		return s;
	}

	/// <summary>
	/// The trigger box is centred at half the length and y = 1, so it spans local z 0 to length;
	/// the single Next point at local z = length is where the following segment begins.
	/// </summary>
	static Segment Seg(GameObject track, string name, Vector3 pos, float length, float width = 6)
	{
		GameObject go = Obj(name, track, pos);
		Segment s = go.AddComponent<Segment>();
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.isTrigger = true; b.center = new Vector3(0, 1, length / 2); b.size = new Vector3(width, 4, length);
		s.NextSegmentPoints.Add(Obj("Next", go, new Vector3(0, 0, length)).transform);
		return s;
	}

	/// <summary>
	/// The piece is a child at the given local position with a trigger box of the given size; the
	/// component of type T is added after the box.
	/// </summary>
	static T Piece<T>(Segment s, string name, Vector3 local, Vector3 size) where T : Component
	{
		GameObject go = Obj(name, s.gameObject, local);
		BoxCollider b = go.AddComponent<BoxCollider>(); b.isTrigger = true; b.size = size;
		return go.AddComponent(typeof(T)) as T;
	}
	#endregion

	#region small components
	static void BuildSmallComponents()
	{
		// The props sit at x = -200. Show lists each direct child of this object.
		props = Obj("Props", root, new Vector3(-200, 0, 0));
		// rotSpeed 90.
		Obj("Rotator", props).AddComponent<Rotate>().rotSpeed = 90;
		GameObject scroll = Obj("ScrollingTexture", props, new Vector3(0, 0, -5));
		scroll.AddComponent<Renderer>();
		OffsetChanging offset = scroll.AddComponent<OffsetChanging>();
		offset.xOffsetChange = true;
		// The texture offset scrolls along x at 0.5 with a maximum offset of 1.
		offset.xSpeed = 0.5f;
		offset.maxOffset = 1;
		GameObject animated = Obj("Animated", props, new Vector3(0, 0, -10));
		animated.AddComponent<Animation>();
		animated.AddComponent<AnimationPlayer>();
		GameObject mover = Obj("Mover", props, new Vector3(5, 1, 0));
		mover.AddComponent<CharacterController>();
		mover.AddComponent<PlayerMovement>();
		GameObject testing = Host.Prefab("Testing");
		testing.AddComponent<DrawTexture>().refImage = new Texture();
		Obj("Child", testing).AddComponent<ChildTest>();
		ObjectLoader loader = Obj("ObjectLoader", props).AddComponent<ObjectLoader>();
		// The loader is given the "Testing" prefab; Show finds its copies by the name
		// "Testing(Clone)".
		loader.objToLoad = testing.transform;
		loader.testingSkin = new GUISkin();
		Obj("Persistent", props).AddComponent<PersistentObj>();
		Obj("LoadingOrder", props).AddComponent<LoadingOrder>();
		Obj("OpenUrlButton", props).AddComponent<OpenURLOnClick>().URL = "https://www.facebook.com/";
		Obj("FBGUIManager", props).AddComponent<TorvavanFBGUIManager>();
	}
	#endregion

	/// <summary>
	/// A parent is always required: parent.transform throws on null. The local position defaults to
	/// the origin of that parent.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, Vector3 localPosition = default(Vector3))
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// Resources are read from GameManager's assembly under "Game.Resources." plus the file name;
	/// if no resource has that name the stream is null and the StreamReader constructor throws.
	/// </summary>
	static string Resource(string name)
	{
		using (Stream stream = typeof(GameManager).Assembly.GetManifestResourceStream("Game.Resources." + name))
		using (StreamReader reader = new StreamReader(stream))
			return reader.ReadToEnd();
	}

	/// <summary>
	/// The asset wraps the whole text of the resource.
	/// </summary>
	static TextAsset Text(string name)
	{
		return new TextAsset(Resource(name));
	}

	/// <summary>What the screen shows: menus, active labels, IMGUI, game state, difficulty and the runner.</summary>
	public static string Show()
	{
		// The output runs in this order: menu state, non-blank UILabels, IMGUI labels and buttons,
		// game state, difficulty, runner line, props, then raised segments.
		StringBuilder s = new StringBuilder();
		MenuManager menus = MenuManager.Instance;
		s.AppendLine("menu state: " + menus.currentMenuState + "   current menu: "
			+ (menus.CurrentMenu != null ? menus.CurrentMenu.name : "none"));
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)) as UILabel[])
		{
			if (!string.IsNullOrEmpty(label.text) && label.text.Trim().Length > 0)
				s.AppendLine("  label " + Path(label.transform) + ": " + label.text.Replace("\n", "\\n"));
		}
		foreach (string label in Host.guiLabels)
			s.AppendLine("  gui label: " + (label ?? "").Replace("\n", "\\n"));
		foreach (string button in Host.guiButtons)
			s.AppendLine("  gui button: [" + button.Replace("\n", "\\n") + "]");
		GameManager game = GameManager.Instance;
		s.AppendLine("game state: " + (game.currentState != null ? game.currentState.Name : "none"));
		DifficultyManager difficulty = DifficultyManager.Instance;
		s.AppendLine("difficulty: " + (difficulty.currentLevel != null ? difficulty.currentLevel.LevelName : "none")
			+ "   source: " + difficulty.currSource);
		PlayerController runner = PlayerController.instance;
		// The runner line appears only while PlayerController.instance is set.
		if (runner != null)
		{
			Vector3 p = runner.transform.position;
			s.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"runner: distance {0:0.0}  score {1:0}  speed {2:0.0}  position ({3:0.00}, {4:0.00}, {5:0.00})  state {6}  coins {7}",
				runner.DistanceTravelled, runner.LevelDistanceScore, runner.Speed, p.x, p.y, p.z,
				game.Player != null && game.Player.currentState != null ? game.Player.currentState.Name : "none",
				game.coinsCollected));
		}
		// The small components' objects (and ObjectLoader's copies): position, angle, texture offset.
		List<string> objects = new List<string>();
		// Only direct children of the props object are enumerated (Transform yields its children),
		// followed by every object named "Testing(Clone)" that the host reports.
		foreach (Transform t in props.transform.Cast<Transform>().Concat(Host.AllObjects()
			.Where(go => go.name == "Testing(Clone)").Select(go => go.transform)))
		{
			Vector3 p = t.position;
			Renderer r = t.GetComponent<Renderer>();
			Vector2 o = r != null ? r.material.mainTextureOffset : Vector2.zero;
			// Each entry gives the name, world position and y angle; an offset is added only when
			// the object has a Renderer.
			objects.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ({1:0.0}, {2:0.0}, {3:0.0}) {4:0.0}"
				+ (r != null ? " offset ({5:0.00}, {6:0.00})" : ""), t.name, p.x, p.y, p.z, t.eulerAngles.y, o.x, o.y));
		}
		// Four entries per line: the first line begins with "props: " and later lines are indented
		// by seven spaces to line up, so 10 entries print as lines of 4, 4 and 2.
		for (int i = 0; i < objects.Count; i += 4)
			s.AppendLine((i == 0 ? "props: " : "       ") + string.Join("  ", objects.Skip(i).Take(4)));
		// The variable-height segments: the raised platform's position, the fill gap's position and height.
		foreach (VariableHeightSegment v in UnityEngine.Object.FindObjectsOfType(typeof(VariableHeightSegment)) as VariableHeightSegment[])
		{
			// Only the first moved object is shown as the platform; the fill gap's height is its
			// local y scale, the value AdjustableFillGap stretches.
			Vector3 p = v.objectsToBeMoved[0].position, g = v.adjustableFillGap.transform.position;
			s.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"raised: {0} platform ({1:0.0}, {2:0.0}, {3:0.0})  fill gap ({4:0.0}, {5:0.0}, {6:0.0}) height {7:0.0}",
				v.name, p.x, p.y, p.z, g.x, g.y, g.z, v.adjustableFillGap.transform.localScale.y));
		}
		return s.ToString();
	}

	/// <summary>
	/// The path climbs parents until it reaches an object whose parent is "UI Root" or a top-level
	/// object. For example, Caption under PlayBtn under MainMenu under UI Root gives
	/// "MainMenu/PlayBtn/Caption", and UI Root itself, a child of the top-level Scene, gives "UI
	/// Root".
	/// </summary>
	static string Path(Transform t)
	{
		return t.parent == null || t.parent.parent == null || t.parent.name == "UI Root" ? t.name : Path(t.parent) + "/" + t.name;
	}
}
