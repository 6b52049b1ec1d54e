/*
 * Tracks which achievements from an inspector-filled array the player has earned, and stores each
 * flag under the achievement's name in PlayerPrefs along with an unlocked count. The data lives on
 * a singleton that Instance finds or creates on first use. Start builds the per-run list, checks
 * names for duplicates, then loads the saved flags and two coin counters. Gameplay code calls
 * UpdateAchievements or the progress methods, which look achievements up by name. When Achievement
 * reports completion, the achievement is added to the recent-run list, the count goes up and
 * GameManager's multiplier is refreshed. Flags are written on destroy, and callers read and clear
 * the recent-run list between runs.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
/// <summary>
/// One instance is expected: Instance caches the first component it finds or builds, and other code
/// reaches the data through it.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	
	#region Singleton	
	/// <summary>
	/// Keeps other classes from calling new; instances come from AddComponent in Instance or from
	/// an object placed in the scene.
	/// </summary>
	private AchievementManager ()
	{
		
	}
	/// <summary>
	/// Set in OnApplicationQuit so that Instance returns null instead of building a new GameObject
	/// during teardown; Unity calls OnApplicationQuit before OnDestroy, and OnDestroy itself calls
	/// Instance.
	/// </summary>
	private static bool isShuttingDown = false;
	static private AchievementManager instance = null;
	static public AchievementManager Instance {
		get {
			if (instance == null) {
				// Looks for a scene object named exactly AchievementManager and takes its
				// component; GetComponent gives null if that object has none.
				GameObject o = GameObject.Find ("AchievementManager");
				if (o != null) {
					instance = o.GetComponent<AchievementManager> ();
				}
			}
			// A new GameObject and component are made only when nothing was found and the app is
			// not quitting, so during shutdown this getter can return null.
			if (instance == null && !isShuttingDown) {
				GameObject o = new GameObject ("AchievementManager");				
				instance = o.AddComponent (typeof(AchievementManager)) as AchievementManager;				
			}
			return instance;
		}
	}
	#endregion	
	
	// This is the hard data that defines the achievements
	public Achievement[] Achievements;							
	public AudioClip EarnedSound;
	
	// We keep a list of the names of achievements earned in the most recent session / run in order to update
	// the UI to let the player know what they accomplished.
	private ArrayList achievedInRecentRun;
	/// <summary>
	/// Set by AchievementEarned and cleared only by ClearRecentAchievments, so it shows whether
	/// anything was earned since the last clear.
	/// </summary>
	public bool achievemntWasEarned = false;
	
	// Shows how many unlocked archievements a player has
	[HideInInspector]
	public int  numberOfAchievementsUnlocked = 0;
	
	/// <summary>
	/// Start this instance.  Validate the achievement data in the inspector (names are unique)
	/// and load the player's earned achievements from disk.
	/// </summary>
	void Start ()
	{		
		// Must exist before any achievement can be earned, because AchievementEarned adds to it;
		// validation runs before loading, so duplicate names are reported before their shared
		// PlayerPrefs key is read.
		achievedInRecentRun = new ArrayList ();
		ValidateAchievements ();
		LoadAchievementsFromPlayerPrefs ();
		
		// Both counters read 0 when nothing was stored; their setters write back to these same
		// keys.
		_CoinsPurchased = PlayerPrefs.GetInt ("CoinsPurchased", 0);
		_coinsCollectedPlayingGame = PlayerPrefs.GetInt ("CoinsCollectedPlayingGame", 0);
	}

	
	/// <summary>
	/// For each named achievement not yet earned, compares a GameManager progress counter or
	/// DataManager's recent-run distance or coins with a threshold, and passes 100 to
	/// AddProgressToAchievement when the threshold is reached. With a run distance of 2500 and 300
	/// coins, Achivement3 (1000), Achivement7 (2000) and Achivement4 (250) qualify; Achivement6
	/// (400), Achivement9 (500) and the 5000-distance ones do not. Every name must exist, because
	/// GetAchievementByName returns null otherwise and reading Earned then throws.
	/// </summary>
	internal void UpdateAchievements ()
	{
		// The Earned test keeps achievements already won from being passed to
		// AddProgressToAchievement again.
		if (GetAchievementByName ("Achivement1").Earned == false) {
			// Vase breaks, trips without dying and jumps are cumulative counters held by
			// GameManager, while distance and coins come from DataManager for the most recent run.
			if (GameManager.Instance.DataForAchievementsProgress.NumberOfVaseBreak >= 10) {
				this.AddProgressToAchievement ("Achivement1", 100);
			}
		}
		if (GetAchievementByName ("Achivement2").Earned == false) {
			if (GameManager.Instance.DataForAchievementsProgress.NumberOfTripsWithoutDying >= 10) {
				this.AddProgressToAchievement ("Achivement2", 100);
			}
		}
		if (GetAchievementByName ("Achivement3").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 1000) {
				this.AddProgressToAchievement ("Achivement3", 100);
			}
		}
		if (GetAchievementByName ("Achivement4").Earned == false) {
			if (DataManager.Instance.GetRecentRunCoins () >= 250) {
				this.AddProgressToAchievement ("Achivement4", 100);
			}
		}
		if (GetAchievementByName ("Achivement5").Earned == false) {
			if (GameManager.Instance.DataForAchievementsProgress.NumberOfJumps >= 100) {
				this.AddProgressToAchievement ("Achivement5", 100);
			}
		}
		// Achivement7 is tested before Achivement6, so if both qualify in one call they enter the
		// recent-run list in that order.
		if (GetAchievementByName ("Achivement7").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 2000) {
				this.AddProgressToAchievement ("Achivement7", 100);
			}
		}
		if (GetAchievementByName ("Achivement6").Earned == false) {
			if (DataManager.Instance.GetRecentRunCoins () >= 400) {
				this.AddProgressToAchievement ("Achivement6", 100);
			}
		}
		if (GetAchievementByName ("Achivement8").Earned == false) {
			if (GameManager.Instance.DataForAchievementsProgress.NumberOfJumps >= 150) {
				this.AddProgressToAchievement ("Achivement8", 100);
			}
		}
		if (GetAchievementByName ("Achivement9").Earned == false) {
			if (DataManager.Instance.GetRecentRunCoins () >= 500) {
				this.AddProgressToAchievement ("Achivement9", 100);
			}
		}
		// Achivement10 through Achivement42 all use the same 5000 recent-run distance test, so one
		// qualifying run passes 100 to every one of them still unearned.
		if (GetAchievementByName ("Achivement10").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement10", 100);
			}
		}
		if (GetAchievementByName ("Achivement11").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement11", 100);
			}
		}
		if (GetAchievementByName ("Achivement12").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement12", 100);
			}
		}
		if (GetAchievementByName ("Achivement13").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement13", 100);
			}
		}
		if (GetAchievementByName ("Achivement14").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement14", 100);
			}
		}
		if (GetAchievementByName ("Achivement15").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement15", 100);
			}
		}
		if (GetAchievementByName ("Achivement16").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement16", 100);
			}
		}
		if (GetAchievementByName ("Achivement17").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement17", 100);
			}
		}
		if (GetAchievementByName ("Achivement18").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement18", 100);
			}
		}
		if (GetAchievementByName ("Achivement19").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement19", 100);
			}
		}
		if (GetAchievementByName ("Achivement20").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement20", 100);
			}
		}
		if (GetAchievementByName ("Achivement21").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement21", 100);
			}
		}
		if (GetAchievementByName ("Achivement22").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement22", 100);
			}
		}
		if (GetAchievementByName ("Achivement23").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement23", 100);
			}
		}
		if (GetAchievementByName ("Achivement24").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement24", 100);
			}
		}
		if (GetAchievementByName ("Achivement25").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement25", 100);
			}
		}
		if (GetAchievementByName ("Achivement26").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement26", 100);
			}
		}
		if (GetAchievementByName ("Achivement27").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement27", 100);
			}
		}
		if (GetAchievementByName ("Achivement28").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement28", 100);
			}
		}
		if (GetAchievementByName ("Achivement29").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement29", 100);
			}
		}
		if (GetAchievementByName ("Achivement30").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement30", 100);
			}
		}
		if (GetAchievementByName ("Achivement31").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement31", 100);
			}
		}
		if (GetAchievementByName ("Achivement32").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement32", 100);
			}
		}
		if (GetAchievementByName ("Achivement33").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement33", 100);
			}
		}
		if (GetAchievementByName ("Achivement34").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement34", 100);
			}
		}
		if (GetAchievementByName ("Achivement35").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement35", 100);
			}
		}
		if (GetAchievementByName ("Achivement36").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement36", 100);
			}
		}
		if (GetAchievementByName ("Achivement37").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement37", 100);
			}
		}
		if (GetAchievementByName ("Achivement38").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement38", 100);
			}
		}
		if (GetAchievementByName ("Achivement39").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement39", 100);
			}
		}
		if (GetAchievementByName ("Achivement40").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement40", 100);
			}
		}
		if (GetAchievementByName ("Achivement41").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement41", 100);
			}
		}
		if (GetAchievementByName ("Achivement42").Earned == false) {
			if (DataManager.Instance.GetRecentRunDistance () >= 5000) {
				this.AddProgressToAchievement ("Achivement42", 100);
			}
		}



		// Reset after every pass, whichever checks succeeded.
		negitiveDistance = 0;
	}
	/// <summary>
	/// Passes 100 to AddProgressToAchievement unless the achievement is already earned; an unknown
	/// name throws here, before that method's warning can be logged, because Earned is read on
	/// null.
	/// </summary>
	public void SetAchievmentCompleted (string achievmentByName)
	{
		if (!GetAchievementByName (achievmentByName).Earned) {
			AddProgressToAchievement (achievmentByName, 100);
		}
	}
	public void CheckTeeTurnObjectives ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	private int _coinsCollectedPlayingGame;
	
	public int coinsCollectedPlayingGame {
		get { return _coinsCollectedPlayingGame; }
		// Each assignment stores the new total under CoinsCollectedPlayingGame at once, so no
		// separate save step is needed; Start reads it back.
		set {
			_coinsCollectedPlayingGame = value;
			PlayerPrefs.SetInt ("CoinsCollectedPlayingGame", _coinsCollectedPlayingGame);
		}
	}
	
	
	private int _CoinsPurchased;
	public int CoinsPurchased {
		get { return _CoinsPurchased; }
		// Same write-through pattern, using the CoinsPurchased key.
		set {
			_CoinsPurchased = value;
			PlayerPrefs.SetInt ("CoinsPurchased", _CoinsPurchased);
		}
	}
	
	
	/// <summary>
	/// Validates the achievement data to ensure uniqueness of names
	/// </summary>
	private void ValidateAchievements ()
	{
		// Logs one error for each repeat of a name and keeps going: names A, B, A give one error
		// for A, and A, A, A give two.
		ArrayList names = new ArrayList ();
		foreach (Achievement a in this.Achievements) {
			if (names.Contains (a.Name)) {
				Debug.LogError ("AchievementManager::ValidateAchievements() - Duplicate achievement names! " + a.Name + 
					" found more than once!");
			}
			
			names.Add (a.Name);
		}
	}
	
	/// <summary>
	/// Returns the first achievement whose Name matches exactly (case-sensitive), or null; with
	/// duplicate names, later entries are never found.
	/// </summary>
	private Achievement GetAchievementByName (string achievementName)
	{
		return Achievements.FirstOrDefault (achievement => achievement.Name == achievementName);
	}
	
	/// <summary>
	/// Saves the achievements to disk.
	/// </summary>
	internal void SaveAchievementsToPlayerPrefs ()
	{
		// Writes 1 only for earned achievements and nothing for unearned ones, so a stored 1 stays
		// until ResetAllAchievementsToUnEarned or SetAchievement writes 0.
		foreach (Achievement a in this.Achievements) {
			if (a.Earned) {
				PlayerPrefs.SetInt (a.Name, 1);
			}
		}
		Debug.Log ("AchievementManager:SaveAchievementsToPlayerPrefs:numberOfAchievementsUnlocked:" + numberOfAchievementsUnlocked);
		// The unlocked count is stored under its own key, not derived from the flags.
		PlayerPrefs.SetInt ("NumberOfAchievements", numberOfAchievementsUnlocked);
	}
	
	/// <summary>
	/// Loads the achievements from disk.
	/// </summary>
	internal void LoadAchievementsFromPlayerPrefs ()
	{
		foreach (Achievement a in this.Achievements) {
			// A missing key reads as 0, and only a stored 1 marks an achievement earned; any other
			// value leaves Earned as the inspector set it.
			if (PlayerPrefs.GetInt (a.Name) == 1) {
				a.Earned = true;
			}
			// Every achievement's currentProgress is set to -1, whether or not it was earned.
			a.currentProgress = -1;
		}
		

		// The count comes from its own key, defaulting to 0, rather than from counting the flags
		// just loaded.
		numberOfAchievementsUnlocked = PlayerPrefs.GetInt ("NumberOfAchievements", 0);	
	}
	
	/// <summary>
	/// Called internally when the achievement data indicates an achievement has been earned.
	/// </summary>
	private void AchievementEarned (Achievement achievement)
	{
		Debug.Log ("Achievement Earned: " + achievement.Name);
		
		// Remember that the player earned this achievement during this run
		achievedInRecentRun.Add (achievement);
		achievemntWasEarned = true;
		// The count is raised before UpdateMultiplier runs, so GameManager sees the new value if
		// it reads it.
		numberOfAchievementsUnlocked++;
		
		GameManager.Instance.UpdateMultiplier ();
	}
	
	
	/// <summary>
	/// Looks the achievement up by name, warns and returns on an unknown name, and otherwise hands
	/// the amount to Achievement.AddProgress; the achievement is recorded as earned only when that
	/// call returns true.
	/// </summary>
	public void AddProgressToAchievement (string achievementName, float progressAmount)
	{		
		Achievement a = GetAchievementByName (achievementName);
		if (a == null) {
			Debug.LogWarning ("AchievementManager::AddProgressToAchievement() - Trying to add progress to an " +
				"achievemnet that doesn't exist: " + achievementName);
			return;
		}
		
		if (a.AddProgress (progressAmount)) {
			AchievementEarned (a);	
		}
	}
	
	/// <summary>
	/// Works like AddProgressToAchievement but replaces progress through Achievement.SetProgress,
	/// whose true result records the achievement as earned.
	/// </summary>
	public void SetProgressToAchievement (string achievementName, float newProgress)
	{		
		Achievement a = GetAchievementByName (achievementName);
		if (a == null) {
			Debug.LogWarning ("AchievementManager::SetProgressToAchievement() - Trying to add progress to an " +
				"achievemnet that doesn't exist: " + achievementName);
			return;
		}
		
		if (a.SetProgress (newProgress)) {
			AchievementEarned (a);	
		}
	}
	
	void OnDestroy ()
	{
		// Saves through the Instance getter; on quit, the flag set in OnApplicationQuit keeps that
		// getter from creating a new object at this point.
		Instance.SaveAchievementsToPlayerPrefs ();
	}
	
	void OnApplicationQuit ()
	{
		isShuttingDown = true;
	}
	
	/// <summary>
	/// Clears every flag in memory, writes 0 for each name and zeroes the stored count, so a later
	/// load marks nothing as earned.
	/// </summary>
	public void ResetAllAchievementsToUnEarned ()
	{
		foreach (Achievement a in this.Achievements) {
			a.Earned = false;
			PlayerPrefs.SetInt (a.Name, 0);
		}
		numberOfAchievementsUnlocked = 0;
		PlayerPrefs.SetInt ("NumberOfAchievements", numberOfAchievementsUnlocked);
	}
	
	/// <summary>
	/// Sets one achievement by array index and writes its flag and the adjusted count straight to
	/// PlayerPrefs; an index at or past the array length is ignored, while a negative index throws.
	/// </summary>
	public void SetAchievement (int index, bool status)
	{
		if (index < Achievements.Length) {
			Achievements [index].Earned = status;
			if (status) {
				PlayerPrefs.SetInt (Achievements [index].Name, 1);
				numberOfAchievementsUnlocked++;				
			} else {
				PlayerPrefs.SetInt (Achievements [index].Name, 0);
				numberOfAchievementsUnlocked--;
			}
			PlayerPrefs.SetInt ("NumberOfAchievements", numberOfAchievementsUnlocked);						
		}
	}
	
	/// <summary>
	/// Resets both per-run markers, so the next run starts with an empty list and the flag cleared.
	/// </summary>
	public void ClearRecentAchievments ()
	{
		achievemntWasEarned = false;		
		achievedInRecentRun.Clear ();
	}
	
	/// <summary>
	/// Copies the recent-run list into a new typed array in the order the achievements were earned;
	/// an empty list gives an empty array, and changing the array leaves the list as it is.
	/// </summary>
	public Achievement[] GetRecentAchievments ()
	{
		Achievement[] temp = new Achievement[achievedInRecentRun.Count];
		
		for (int i = 0; i < temp.Length; i++) {
			temp [i] = (Achievement)achievedInRecentRun [i];	
		}
		return temp;
	}
	

	public float negitiveDistance;
}
