using UnityEngine;

/// <summary>
/// Runs the game: starts the loading, then the states "showingMainMenu", "playingGame" and
/// "playingTutorial"; starts and ends runs, pauses, keeps the score multiplier and passes messages
/// to the player object.
/// </summary>
public class GameManager : StateImplementor
{
	private static GameManager instance = null;
	public static GameManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			return instance;
		}
	}

	// The runner: its Player component; PlayerController.Init sets PlayerController.
	public Player Player;
	public PlayerController PlayerController;
	// Where a run and the tutorial begin (the runner is put there, facing its forward).
	public Transform runStart;
	public Transform tutorialStart;
	// Product id of the one-off package offered on the restart screen.
	public string indexOfNinjacelerator = "com.telvonix.ninjacelerate";

	public int SelectedPlayerIndex;
	public bool RunInAutoMode;
	// True while a death is being handled (DeathTrigger ignores hits then).
	public bool enableDeathTrigger;
	public bool HighScoreWasAchived;
	public bool ChartboostDeathPopupHasShowed;

	// Coins picked up in the current run.
	public int coinsCollected;
	public AchievementsProgressData DataForAchievementsProgress = new AchievementsProgressData();

	State showingMainMenu;
	State playingGame;
	State playingTutorial;

	bool paused;
	int multiplier = 1;

	void Awake()
	{
		instance = this;
		showingMainMenu = new State("showingMainMenu");
		playingGame = new State("playingGame");
		playingTutorial = new State("playingTutorial");
	}

	void Start()
	{
		LoadingManager.instance.StartLoading();
		LoadingManager.instance.GetXml();
	}

	/// <summary>
	/// The menus are ready: shows the main menu.
	/// </summary>
	public void LoadingCompleted()
	{
		UpdateState(showingMainMenu);
		MenuManager.Instance.currentMenuState = MenuStates.MainMenu;
	}

	/// <summary>
	/// Called each time the main menu shows; no popup is pending in this build.
	/// </summary>
	public void CheckPopup()
	{
	}

	public void PlayStartRunCutScene()
	{
		Debug.Log("GameManager: start-run cut scene");
	}

	/// <summary>
	/// Starts a run (or the tutorial): resets the run's counters, the objectives of the last run,
	/// the difficulty and the track, and puts the runner at the start.
	/// </summary>
	public void StartLevel()
	{
		bool tutorial = DataManager.Instance.isTutorialOn;
		coinsCollected = 0;
		DataManager.Instance.ResetGame();
		DataForAchievementsProgress.Reset();
		HighScoreWasAchived = false;
		AchievementManager.Instance.ClearRecentAchievments();
		UpdateMultiplier();
		DifficultyManager.Instance.ResetToFirstLevel();
		SegmentsGenerator.Instance.ResetTrack();
		if(paused)
		{
			UnpauseGame();
		}

		Transform start = tutorial ? tutorialStart : runStart;
		if(PlayerController != null)
		{
			if(start != null)
			{
				PlayerController.transform.position = start.position;
				PlayerController.transform.forward = start.forward;
			}
			PlayerController.Init();
			PlayerController.DistanceTravelled = 0;
			PlayerController.enablePlayerInput = true;
		}
		else
		{
			Debug.LogWarning("GameManager.StartLevel: no PlayerController yet");
		}
		UpdateState(tutorial ? playingTutorial : playingGame);
	}

	/// <summary>
	/// Ends the run: its results go to DataManager, the objectives are checked, and the restart
	/// screen opens (with the objectives-completed screen over it when some were earned). The
	/// tutorial goes back to the main menu instead.
	/// </summary>
	public void EndGame()
	{
		bool tutorial = currentState == playingTutorial;
		UpdateState(showingMainMenu);
		if(tutorial)
		{
			MenuManager.Instance.openMainMenu();
			return;
		}

		DataManager.Instance.SetRunResults((int)PlayerController.DistanceTravelled, (int)PlayerController.LevelDistanceScore, coinsCollected);
		AchievementManager.Instance.UpdateAchievements();
		MenuManager.Instance.currentMenuState = MenuStates.RestartMenu;
		if(AchievementManager.Instance.achievemntWasEarned)
		{
			MenuManager.Instance.currentMenuState = MenuStates.ObjectivesCompletedMenu;
		}
	}

	/// <summary>
	/// Leaves the run without results (the pause menu's Main Menu).
	/// </summary>
	public void QuitRun()
	{
		UpdateState(showingMainMenu);
	}

	public void PauseGame()
	{
		paused = true;
		SendMessageToPlayer("Pause", SendMessageOptions.DontRequireReceiver);
	}

	public void UnpauseGame()
	{
		paused = false;
		SendMessageToPlayer("Unpause", SendMessageOptions.DontRequireReceiver);
	}

	public bool IsPaused()
	{
		return paused;
	}

	/// <summary>
	/// The multiplier is 1 plus the number of earned objectives.
	/// </summary>
	public void UpdateMultiplier()
	{
		int earned = 0;
		Achievement[] achievements = AchievementManager.Instance.Achievements;
		if(achievements != null)
		{
			foreach(Achievement a in achievements)
			{
				if(a.Earned)
				{
					earned++;
				}
			}
		}
		multiplier = 1 + earned;
	}

	/// <summary>
	/// The multiplier as last updated, for the score.
	/// </summary>
	public float GetMutiplier()
	{
		return multiplier;
	}

	public void SendMessageToPlayer(string methodName, SendMessageOptions options)
	{
		GameObject player = PlayerObject();
		if(player != null)
		{
			player.SendMessage(methodName, options);
		}
	}

	public void SendMessageToPlayer(string methodName, object value, SendMessageOptions options)
	{
		GameObject player = PlayerObject();
		if(player != null)
		{
			player.SendMessage(methodName, value, options);
		}
	}

	GameObject PlayerObject()
	{
		if(Player != null)
		{
			return Player.gameObject;
		}
		return PlayerController != null ? PlayerController.gameObject : null;
	}
}
