using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's data, kept in PlayerPrefs (read in Awake, written on every change): coins, run
/// results and lifetime stats, utilities, power-up levels, characters, one-off rewards and the
/// tutorial flag. Also the entry points for purchases, sharing, popups and sounds.
/// </summary>
public class DataManager : MonoBehaviour
{
	private static DataManager instance = null;
	public static DataManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(DataManager)) as DataManager;
			}
			return instance;
		}
	}

	#region Inspector values
	// Power-ups go from level 0 to maxPowerUp; the next level costs
	// powerUpStartPrice + level * powerUpPriceStep.
	public int maxPowerUp = 5;
	public int powerUpStartPrice = 1000;
	public int powerUpPriceStep = 1000;
	// Price of one utility, by (int)UtilitiesTypes.
	public int[] utilityPrices = { 1000, 500, 1500 };
	// Price of each character, by (int)PlayerCharacters (the store's AllCharacterPurchaseAmount).
	public int[] characterPrices = { 0, 5000, 10000, 20000 };
	// Continuing a run costs continueBasePrice * (continueCount + 1).
	public int continueBasePrice = 500;
	public int coinsOnFBShare = 500;
	public int coinsOnTweet = 500;
	public string facebookPageURL = "https://www.facebook.com/";
	public string tweetURL = "https://twitter.com/intent/tweet?text=";
	#endregion

	#region Session state
	public bool isAdDisabled;
	public bool isGamePaused;
	public bool isGameWasResumed;
	public bool isHighScoreWasDone;
	public bool canShowPauseMenu = true;
	// Deaths this session (the runner counts them); from the third on, the continue menu is offered.
	public int DeathCounter;
	// Continues bought in this run.
	public int continueCount;
	// What the runner says about the last death, for the restart screen.
	public string lastDeathDetail = string.Empty;
	public int recentRunScore;
	#endregion

	#region Saved data
	public PlayerCharacters currentCharacter;
	public int totalGamesPlayed;

	int coins;
	int totalDistance;
	int bestScore;
	int bestDistance;
	int bestCoins;
	int recentRunDistance;
	int recentRunCoins;
	int[] utilitiesOwned = new int[Enum.GetNames(typeof(UtilitiesTypes)).Length];
	int[] powerUpLevels = new int[Enum.GetNames(typeof(PowerUpTypes)).Length];
	bool[] charactersOwned = new bool[Enum.GetNames(typeof(PlayerCharacters)).Length];
	bool facebookShared;
	bool tweetDone;
	bool ninjacelerateDone;
	bool tutorialOn;

	public bool isFacebookShared
	{
		get { return facebookShared; }
		set { facebookShared = value; SaveBool("FacebookShared", value); }
	}

	public bool isTweetDone
	{
		get { return tweetDone; }
		set { tweetDone = value; SaveBool("TweetDone", value); }
	}

	public bool isNinjacelerateDone
	{
		get { return ninjacelerateDone; }
		set { ninjacelerateDone = value; SaveBool("NinjacelerateDone", value); }
	}

	// On at the very first start; the tutorial and the options screen switch it.
	public bool isTutorialOn
	{
		get { return tutorialOn; }
		set { tutorialOn = value; SaveBool("TutorialOn", value); }
	}
	#endregion

	static readonly Dictionary<string, int> coinPackages = new Dictionary<string, int>
	{
		{ "com.telvonix.5000", 5000 },
		{ "com.telvonix.15000", 15000 },
		{ "com.telvonix.50000", 50000 },
		{ "com.telvonix.200000", 200000 },
	};

	void Awake()
	{
		instance = this;
		Load();
	}

	void Load()
	{
		coins = PlayerPrefs.GetInt("Coins", 0);
		totalDistance = PlayerPrefs.GetInt("TotalDistance", 0);
		totalGamesPlayed = PlayerPrefs.GetInt("TotalGamesPlayed", 0);
		bestScore = PlayerPrefs.GetInt("BestScore", 0);
		bestDistance = PlayerPrefs.GetInt("BestDistance", 0);
		bestCoins = PlayerPrefs.GetInt("BestCoins", 0);
		for(int i = 0; i < utilitiesOwned.Length; i++)
		{
			utilitiesOwned[i] = PlayerPrefs.GetInt(UtilityKey((UtilitiesTypes)i), 0);
		}
		for(int i = 0; i < powerUpLevels.Length; i++)
		{
			powerUpLevels[i] = PlayerPrefs.GetInt(PowerUpKey((PowerUpTypes)i), 0);
		}
		for(int i = 0; i < charactersOwned.Length; i++)
		{
			// The first character is owned from the start.
			charactersOwned[i] = PlayerPrefs.GetInt(CharacterKey(i), i == 0 ? 1 : 0) == 1;
		}
		currentCharacter = (PlayerCharacters)PlayerPrefs.GetInt("CurrentChar", 0);
		facebookShared = PlayerPrefs.GetInt("FacebookShared", 0) == 1;
		tweetDone = PlayerPrefs.GetInt("TweetDone", 0) == 1;
		ninjacelerateDone = PlayerPrefs.GetInt("NinjacelerateDone", 0) == 1;
		tutorialOn = PlayerPrefs.GetInt("TutorialOn", 1) == 1;
	}

	static void SaveBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	static string UtilityKey(UtilitiesTypes type)
	{
		return "Utility_" + type;
	}

	static string PowerUpKey(PowerUpTypes type)
	{
		return "PowerUp_" + type;
	}

	static string CharacterKey(int index)
	{
		return "Character_" + index;
	}

	#region Coins
	public int GetTotalCoins()
	{
		return coins;
	}

	/// <summary>
	/// The coins left to spend (the same as GetTotalCoins).
	/// </summary>
	public int GetRemainingCoins()
	{
		return coins;
	}

	/// <summary>
	/// Takes coins away; a negative amount adds them. The coins never go below 0.
	/// </summary>
	public void DecreaseCoins(int amount)
	{
		SetCoins(Math.Max(0, coins - amount));
	}

	void SetCoins(int value)
	{
		coins = value;
		PlayerPrefs.SetInt("Coins", coins);
	}

	/// <summary>
	/// Spends price coins when there are enough; otherwise offers the coin shop.
	/// </summary>
	bool Spend(int price)
	{
		if(coins < price)
		{
			MenuManager.Instance.OutOfMoneyPopup();
			return false;
		}
		SetCoins(coins - price);
		return true;
	}
	#endregion

	#region Run results and stats
	/// <summary>
	/// Records a finished run: the recent run, the coins, the totals, the single-run bests and the
	/// games played. A new best score sets GameManager.HighScoreWasAchived.
	/// </summary>
	public void SetRunResults(int distance, int score, int runCoins)
	{
		recentRunDistance = distance;
		recentRunScore = score;
		recentRunCoins = runCoins;

		SetCoins(coins + runCoins);
		totalDistance += distance;
		PlayerPrefs.SetInt("TotalDistance", totalDistance);
		totalGamesPlayed++;
		PlayerPrefs.SetInt("TotalGamesPlayed", totalGamesPlayed);
		StatsManager.Instance.AddScore(score);

		bool newBestScore = score > bestScore;
		GameManager.Instance.HighScoreWasAchived = newBestScore;
		if(newBestScore)
		{
			bestScore = score;
			PlayerPrefs.SetInt("BestScore", bestScore);
			isHighScoreWasDone = true;
		}
		if(distance > bestDistance)
		{
			bestDistance = distance;
			PlayerPrefs.SetInt("BestDistance", bestDistance);
		}
		if(runCoins > bestCoins)
		{
			bestCoins = runCoins;
			PlayerPrefs.SetInt("BestCoins", bestCoins);
		}
	}

	public int GetRecentRunDistance()
	{
		return recentRunDistance;
	}

	public int GetRecentRunScore()
	{
		return recentRunScore;
	}

	public int GetRecentRunCoins()
	{
		return recentRunCoins;
	}

	public int GetSingleRunHighestScore()
	{
		return bestScore;
	}

	public int GetSingleRunLongestDistance()
	{
		return bestDistance;
	}

	public int GetSingleRunMostCoin()
	{
		return bestCoins;
	}

	public int GetTotalDistance()
	{
		return totalDistance;
	}

	public string GetDeathDetail()
	{
		return string.IsNullOrEmpty(lastDeathDetail) ? "Game Over" : lastDeathDetail;
	}

	/// <summary>
	/// Clears what belongs to one run, when a new run starts (GameManager.StartLevel).
	/// </summary>
	public void ResetGame()
	{
		continueCount = 0;
		lastDeathDetail = string.Empty;
		canShowPauseMenu = true;
	}

	public int GetContinuePrice()
	{
		return continueBasePrice * (continueCount + 1);
	}
	#endregion

	#region Objectives
	public Achievement[] GetObjectivesArray()
	{
		return AchievementManager.Instance.Achievements;
	}

	public Achievement[] GetRecentAchievments()
	{
		return AchievementManager.Instance.GetRecentAchievments();
	}

	/// <summary>
	/// The first objective not yet earned; the last one when all are earned.
	/// </summary>
	public Achievement GetNextAchievement()
	{
		Achievement[] all = GetObjectivesArray();
		foreach(Achievement a in all)
		{
			if(!a.Earned)
			{
				return a;
			}
		}
		return all.Length > 0 ? all[all.Length - 1] : null;
	}

	public int GetMultiplier()
	{
		GameManager.Instance.UpdateMultiplier();
		return (int)GameManager.Instance.GetMutiplier();
	}
	#endregion

	#region Store
	public UtilityData GetUtilityData(UtilitiesTypes type)
	{
		UtilityData data = new UtilityData();
		data.purchasedCount = utilitiesOwned[(int)type];
		data.purchaseAmount = utilityPrices[(int)type];
		return data;
	}

	public void PurchaseUtility(UtilitiesTypes type)
	{
		if(Spend(utilityPrices[(int)type]))
		{
			SetUtilityCount(type, utilitiesOwned[(int)type] + 1);
		}
	}

	/// <summary>
	/// Spends one owned utility; false when none is left.
	/// </summary>
	public bool UseUtility(UtilitiesTypes type)
	{
		if(utilitiesOwned[(int)type] <= 0)
		{
			return false;
		}
		SetUtilityCount(type, utilitiesOwned[(int)type] - 1);
		return true;
	}

	void SetUtilityCount(UtilitiesTypes type, int count)
	{
		utilitiesOwned[(int)type] = count;
		PlayerPrefs.SetInt(UtilityKey(type), count);
	}

	public PowerUpData GetPowerUpData(PowerUpTypes type)
	{
		PowerUpData data = new PowerUpData();
		data.purchaseCount = powerUpLevels[(int)type];
		data.purchaseAmout = PowerUpPrice(data.purchaseCount);
		return data;
	}

	int PowerUpPrice(int level)
	{
		return level >= maxPowerUp ? 0 : powerUpStartPrice + level * powerUpPriceStep;
	}

	/// <summary>
	/// Raises the power-up one level, up to maxPowerUp.
	/// </summary>
	public void PurchasePowerUp(PowerUpTypes type)
	{
		int level = powerUpLevels[(int)type];
		if(level >= maxPowerUp)
		{
			return;
		}
		if(Spend(PowerUpPrice(level)))
		{
			powerUpLevels[(int)type] = level + 1;
			PlayerPrefs.SetInt(PowerUpKey(type), level + 1);
		}
	}

	public bool GetCharactersStatus(PlayerCharacters character)
	{
		return charactersOwned[(int)character];
	}

	/// <summary>
	/// Chooses the character, buying it first for price when it is not owned. Without enough coins
	/// the coin shop is offered and the current character stays.
	/// </summary>
	public void PurchaseCharactersStatus(PlayerCharacters character, int price)
	{
		if(!charactersOwned[(int)character])
		{
			if(!Spend(price))
			{
				// The store saved the clicked character and set its speed already; put back the one in use.
				PlayerPrefs.SetInt("CurrentChar", (int)currentCharacter);
				PlayerController.instance.SpeedMultiplier = currentCharacter == PlayerCharacters.Character3 ? 1.5f : 1f;
				return;
			}
			charactersOwned[(int)character] = true;
			PlayerPrefs.SetInt(CharacterKey((int)character), 1);
		}
		SwitchCharacter(character);
	}

	public void SwitchCharacter(PlayerCharacters character)
	{
		currentCharacter = character;
		PlayerPrefs.SetInt("CurrentChar", (int)character);
		if(GameManager.Instance != null)
		{
			GameManager.Instance.SelectedPlayerIndex = (int)character;
		}
	}

	/// <summary>
	/// How many things the coins can buy now: utilities, next power-up levels and characters not
	/// owned.
	/// </summary>
	public int GetNumberOfStoreProductCanBePurchased()
	{
		int count = 0;
		for(int i = 0; i < utilitiesOwned.Length; i++)
		{
			if(utilityPrices[i] <= coins)
			{
				count++;
			}
		}
		foreach(PowerUpTypes type in StorePowerUps)
		{
			if(powerUpLevels[(int)type] < maxPowerUp && PowerUpPrice(powerUpLevels[(int)type]) <= coins)
			{
				count++;
			}
		}
		for(int i = 0; i < charactersOwned.Length && i < characterPrices.Length; i++)
		{
			if(!charactersOwned[i] && characterPrices[i] <= coins)
			{
				count++;
			}
		}
		return count;
	}

	// The power-ups the store sells (Ressurection is not one of them).
	static readonly PowerUpTypes[] StorePowerUps =
	{
		PowerUpTypes.MegaCoin, PowerUpTypes.CoinMagnet, PowerUpTypes.Invisibility, PowerUpTypes.TurboRun, PowerUpTypes.CoinsValue
	};

	/// <summary>
	/// Buys a product through the billing: a coin pack adds its coins, the one-off package
	/// (GameManager.indexOfNinjacelerator) is marked done. Nothing changes when it is not paid.
	/// </summary>
	public void StoreKitPackagePurchase(string productId)
	{
		if(!Billing.Purchase(productId))
		{
			return;
		}
		if(productId == GameManager.Instance.indexOfNinjacelerator)
		{
			isNinjacelerateDone = true;
		}
		else if(coinPackages.ContainsKey(productId))
		{
			int packCoins = coinPackages[productId];
			SetCoins(coins + packCoins);
			AchievementManager.Instance.CoinsPurchased += packCoins;
			if(MenuManager.Instance.moreCoinsMenuRef != null)
			{
				MenuManager.Instance.moreCoinsMenuRef.SetValues();
			}
		}
	}
	#endregion

	#region Menus, sharing and sounds
	public void ShowPopup(string title, string message, Action yesCallback, Action noCallback, PopUpType type)
	{
		MenuManager.Instance.popupRef.ShowPopup(title, message, yesCallback, noCallback, type, PopUpSize.Normal, "Yes", "No", "Ok");
	}

	public void OpenMainMenu()
	{
		MenuManager.Instance.openMainMenu();
	}

	public void OpenGameCenter()
	{
		PluginsManager.InitializeGameCenter();
	}

	public void OpenFacebookLike()
	{
		Application.OpenURL(facebookPageURL);
	}

	/// <summary>
	/// rewarded: from the coin shop's offer; otherwise from the restart screen, with the run's score.
	/// </summary>
	public void Tweet(bool rewarded)
	{
		string text = rewarded ? "Come and run with me!" : "I just scored " + recentRunScore + "!";
		Application.OpenURL(tweetURL + Uri.EscapeDataString(text));
	}

	// The sounds are plain calls: there is no audio here.
	public void Play_ButtonClickSound()
	{
	}

	public void Play_MenuOpenSound()
	{
	}

	public void Play_StartGame()
	{
	}

	public void Resume_BGSound()
	{
	}
	#endregion
}
