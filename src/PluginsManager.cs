using System;
using System.Collections.Generic;
using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Glue to the phone plug-ins: ads (Chartboost through its SDK; PlayHaven and RevMob, which have
/// no SDK here, cache at once), analytics, Game Center, NextPeer, Facebook, Twitter and local
/// notifications. Nothing here goes to the network; the plug-ins without an SDK only log.
/// </summary>
public static class PluginsManager
{
	const string DeathLocation = "DeathHighScore";

	// Indexed by (int)AdsTypes; LoadingManager.StartLoading sizes it again and fills it with NA.
	public static AdsStates[] AllAdsStates = new AdsStates[Enum.GetNames(typeof(AdsTypes)).Length];

	public static bool ChartboostIsCached;
	public static bool ChartboostDeathAdCached;
	public static bool ChartboostMoreAppsIsCached;
	public static bool chartboostWasShown;
	public static bool revombIsCached;

	public static bool isInternetConnected = true;
	public static bool isNextPeerToRun;
	public static bool ninjaceleratePackageHasBeenGet;

	// Debug switches of the main menu for scheduling local notifications.
	public static bool testingLocalNotficationToSchedual;
	public static bool allMsgAfterOneMin;

	// The reminders scheduled when the game quits, with their normal delays in seconds.
	static readonly string[] reminders = { "Your run is waiting: come back and beat your best!", "New objectives are waiting for you.", "Your coins can buy something new in the store." };
	static readonly int[] reminderDelays = { 86400, 259200, 604800 };

	static bool playHavenDefaultCached;
	static bool playHavenDeathCached;

	static PluginsManager()
	{
		// The cached flags follow the SDK's events, also for caching the game asks for directly.
		Chartboost.didCacheInterstitial += OnChartboostCachedInterstitial;
		Chartboost.didDismissInterstitial += OnChartboostDismissedInterstitial;
		Chartboost.didCacheMoreApps += OnChartboostCachedMoreApps;
	}

	static bool AdsDisabled()
	{
		return DataManager.Instance != null && DataManager.Instance.isAdDisabled;
	}

	static void SetAdState(AdsTypes type, AdsStates state)
	{
		if(AllAdsStates != null && (int)type < AllAdsStates.Length)
		{
			AllAdsStates[(int)type] = state;
		}
	}

	#region Chartboost
	static CBLocation Location(string location)
	{
		return location == null ? CBLocation.Default : CBLocation.locationFromName(location);
	}

	static void OnChartboostCachedInterstitial(CBLocation location)
	{
		if(location == CBLocation.Default)
		{
			ChartboostIsCached = true;
			SetAdState(AdsTypes.ChartboostDefault, AdsStates.Cached);
		}
		else if(location.Name == DeathLocation)
		{
			ChartboostDeathAdCached = true;
		}
	}

	static void OnChartboostDismissedInterstitial(CBLocation location)
	{
		if(location == CBLocation.Default)
		{
			ChartboostIsCached = false;
			SetAdState(AdsTypes.ChartboostDefault, AdsStates.Shown);
		}
		else if(location.Name == DeathLocation)
		{
			ChartboostDeathAdCached = false;
		}
	}

	static void OnChartboostCachedMoreApps(CBLocation location)
	{
		ChartboostMoreAppsIsCached = true;
	}

	public static void Chartboost_init()
	{
		Debug.Log("Chartboost: init");
	}

	/// <summary>
	/// location: null for the default interstitial, "DeathHighScore" for the death ad.
	/// </summary>
	public static void Chartboost_CacheInterstitial(string location)
	{
		if(location == null)
		{
			SetAdState(AdsTypes.ChartboostDefault, AdsStates.Caching);
		}
		Chartboost.cacheInterstitial(Location(location));
	}

	public static void Chartboost_ShowInterstitial(string location)
	{
		if(AdsDisabled())
		{
			return;
		}
		Chartboost.showInterstitial(Location(location));
	}

	public static void Chartboost_CacheMoreApps()
	{
		Chartboost.cacheMoreApps(CBLocation.Default);
	}

	/// <summary>
	/// Opens the more-apps page and asks for the next one.
	/// </summary>
	public static void Chartboost_ShowMoreApps()
	{
		Chartboost.showMoreApps(CBLocation.Default);
		ChartboostMoreAppsIsCached = false;
		Chartboost_CacheMoreApps();
	}
	#endregion

	#region PlayHaven
	public static void PlayHaven_StartSession()
	{
		Debug.Log("PlayHaven: session started");
	}

	/// <summary>
	/// deathPlacement: true for the death ad, false for the default one.
	/// </summary>
	public static void PlayHaven_CacheAd(bool deathPlacement)
	{
		if(deathPlacement)
		{
			playHavenDeathCached = true;
		}
		else
		{
			playHavenDefaultCached = true;
			SetAdState(AdsTypes.PlayHavenDefault, AdsStates.Cached);
		}
	}

	public static bool PlayHaven_IsAdCached(bool deathPlacement)
	{
		return deathPlacement ? playHavenDeathCached : playHavenDefaultCached;
	}

	public static void PlayHaven_ShowAd(bool deathPlacement)
	{
		if(AdsDisabled() || !PlayHaven_IsAdCached(deathPlacement))
		{
			return;
		}
		Debug.Log("PlayHaven: showing " + (deathPlacement ? "death" : "default") + " ad");
		if(deathPlacement)
		{
			playHavenDeathCached = false;
		}
		else
		{
			playHavenDefaultCached = false;
			SetAdState(AdsTypes.PlayHavenDefault, AdsStates.Shown);
		}
	}
	#endregion

	#region RevMob
	public static void Revmob_init()
	{
		Debug.Log("RevMob: init");
	}

	public static void Revmob_LoadInterstitial()
	{
		revombIsCached = true;
		SetAdState(AdsTypes.RevMob, AdsStates.Cached);
	}

	public static void Revmob_ShowInterstitial()
	{
		if(AdsDisabled() || !revombIsCached)
		{
			return;
		}
		Debug.Log("RevMob: showing interstitial");
		revombIsCached = false;
		SetAdState(AdsTypes.RevMob, AdsStates.Shown);
	}

	public static void Revmob_ShowAddLink()
	{
		Debug.Log("RevMob: opening the free games link");
	}
	#endregion

	#region Analytics, social and the rest
	public static void Flurry_LogEvent(string eventName)
	{
		Debug.Log("Flurry: " + eventName);
	}

	/// <summary>
	/// A QA build is one started with the environment variable QA_BUILD set to 1.
	/// </summary>
	public static bool IsQABuild()
	{
		return Environment.GetEnvironmentVariable("QA_BUILD") == "1";
	}

	public static bool CanTweent()
	{
		return true;
	}

	public static void InitializeGameCenter()
	{
		Debug.Log("GameCenter: initialize");
	}

	public static void RequestPackage()
	{
		Debug.Log("Store: product request");
		ninjaceleratePackageHasBeenGet = Billing.RequestProduct(GameManager.Instance.indexOfNinjacelerator);
	}

	public static void CancelAllLocalNotifications()
	{
		Debug.Log("LocalNotifications: all cancelled");
	}

	/// <summary>
	/// Schedules the reminders when the game quits. The test switch: the first one, a minute later.
	/// The "all" switch follows its flag's name rather than its button's caption ("1 Hour. All"):
	/// every reminder, each a minute later. Neither: every reminder at its normal delay.
	/// </summary>
	public static void ScheduleLocalNotifications()
	{
		int count = testingLocalNotficationToSchedual ? 1 : reminders.Length;
		for(int i = 0; i < count; i++)
		{
			int delay = testingLocalNotficationToSchedual || allMsgAfterOneMin ? 60 : reminderDelays[i];
			Debug.Log("LocalNotifications: scheduled in " + delay + " s: " + reminders[i]);
		}
	}

	public static void NextPeer_Initialize()
	{
		Debug.Log("NextPeer: initialize");
	}

	public static void NextPeer_OnDeath(int score)
	{
		Debug.Log("NextPeer: death with score " + score);
	}

	public static void SendFBRequests(string title, string message, Dictionary<string, string> data)
	{
		Debug.Log("Facebook: request \"" + title + "\": " + message + " (" + data.Count + " data)");
	}

	public static void GetFBRequests()
	{
		Debug.Log("Facebook: get requests");
	}
	#endregion
}
