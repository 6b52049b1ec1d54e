/*
 * Draws a debug overlay whose content depends on the menu state. In the HUD it shows the active
 * difficulty and a segment-debug toggle. In the options menu it shows ad cache states, with
 * buttons that show an ad when one is cached and then request another. In the main menu, once
 * loading is done, it offers a URL box whose download runs through the WaitWhileDownload
 * coroutine, plus preset buttons that feed bundled settings text to DifficultyManager. The url,
 * status and www fields are shared between OnGUI and that coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obsavan_Utilities;
using UnityEngine;

public class LDT : MonoBehaviour {
	
	public TextAsset obstacleWithPowerUps;
	public TextAsset TeeSettings;
	public TextAsset turnsSettings;
	public TextAsset StrightOnlySettings;
	public TextAsset BreakableObstacleOnlySettings;
	public TextAsset RooftopOnly;
	
	/// <summary>
	/// Placeholder text; the Load Settings button does nothing while the box still holds exactly
	/// this string, or is empty.
	/// </summary>
	private string url = "Add settings url here!";
	/// <summary>
	/// These initializers read Screen sizes when the component is constructed, and Start rebuilds
	/// the screen-relative ones with the sizes current at that point.
	/// </summary>
	private Rect urlTextAreaRect = new Rect(5.0f, 5.0f, Screen.width * 0.8f, 30.0f);
	private Rect loadSettingsBtnRect = new Rect(5.0f, 45.0f, 150.0f, 30.0f);
	private Rect loadStatusLabelRect = new Rect(165.0f, 45.0f, 200.0f, 30.0f);
	private Rect playerSpeedRect = new Rect(5.0f, 90.0f, 250.0f, 30.0f);
	private Rect allObstaclesRect = new Rect(Screen.width-150.0f, Screen.height * 0.25f, 150.0f, 30.0f);
	private Rect wallTeeRect = new Rect(Screen.width-150.0f, Screen.height * 0.35f, 150.0f, 30.0f);
	private Rect turnSettingsRect = new Rect(Screen.width-150.0f, Screen.height * 0.45f, 150.0f, 30.0f);
	private Rect woodenBridgeRect = new Rect(Screen.width-150.0f, Screen.height * 0.55f, 150.0f, 30.0f);
	private Rect straightOnlyRect = new Rect(Screen.width-150.0f, Screen.height * 0.65f, 150.0f, 30.0f);
	private Rect defaultsRect = new Rect(Screen.width-150.0f, Screen.height * 0.75f, 150.0f, 30.0f);
	private Rect jalvatiaRect = new Rect(0.0f, Screen.height-30, 150.0f, 30.0f);
	private Rect BreakableOnlyRect = new Rect(Screen.width-150.0f, Screen.height * 0.55f, 150.0f, 30.0f);
	private Rect RooftopOnlyRect = new Rect(Screen.width-150.0f, Screen.height * 0.65f, 150.0f, 30.0f);
	
	private string status = string.Empty;
	private string adsString;
	private WWW www;
	
	void Start () 
	{
        // Start replaces the placeholder with LoadingManager's xmlURL, so the text box opens on
        // that address.
        url = LoadingManager.instance.xmlURL;
        allObstaclesRect = new Rect(Screen.width - 150.0f, Screen.height * 0.25f, 150.0f, 30.0f);
        wallTeeRect = new Rect(Screen.width - 150.0f, Screen.height * 0.35f, 150.0f, 30.0f);
        turnSettingsRect = new Rect(Screen.width - 150.0f, Screen.height * 0.45f, 150.0f, 30.0f);
        // woodenBridgeRect is placed at 15% of the height here, not the 55% of its initializer. It
        // is shared by the HUD segment-info toggle and the main-menu StraightOnly preset, which
        // are drawn in different menu states.
        woodenBridgeRect = new Rect(Screen.width - 150.0f, Screen.height * 0.15f, 150.0f, 30.0f);
        straightOnlyRect = new Rect(Screen.width - 150.0f, Screen.height * 0.65f, 150.0f, 30.0f);
        defaultsRect = new Rect(Screen.width - 150.0f, Screen.height * 0.75f, 150.0f, 30.0f);
        jalvatiaRect = new Rect(0.0f, Screen.height - 30, 150.0f, 30.0f);
        
        BreakableOnlyRect = new Rect(Screen.width- 150.0f, Screen.height * 0.55f, 150.0f, 30.0f);
        RooftopOnlyRect = new Rect(Screen.width - 150.0f, Screen.height * 0.65f, 150.0f, 30.0f);
	}
	
	void OnGUI ()
	{    
 
		// The current menu's own debug GUI is drawn first, in every state, before the
		// state-specific controls below.
		if (MenuManager.Instance != null && MenuManager.Instance.CurrentMenu != null)
        {
            MenuManager.Instance.CurrentMenu.DrawDebugGUI();
        }
        
        
        
        if (MenuManager.Instance != null && MenuManager.Instance.currentMenuState == MenuStates.HUD)
        {
            // The difficulty label and segment toggle appear only while the game state is named
            // "playingGame".
            if (DifficultyManager.Instance.currentLevel != null
                && GameManager.Instance != null && GameManager.Instance.currentState != null && GameManager.Instance.currentState.Name == "playingGame")
            {
                GUI.Label(new Rect(Screen.width * 0.7f, 150.0f, 150.0f, 30.0f), 
                          "Diff: " + DifficultyManager.Instance.currentLevel.LevelName);
                // The caption shows the current flag value, and each click inverts it.
                if (GUI.Button(woodenBridgeRect, "SegmgInfo: " + SegmentsGenerator.Instance.showSegmentDebugInfo))
                {
                    SegmentsGenerator.Instance.showSegmentDebugInfo = !SegmentsGenerator.Instance.showSegmentDebugInfo;
                }
            }
            
            if(LoadingManager.instance.IsLoadingDone)
            {
                // The settings source is shown once loading is done, whether or not a run is in
                // progress.
                GUI.Label(new Rect(Screen.width * 0.7f, 110.0f, 150.0f, 30.0f), 
                          "Diff Src: " + DifficultyManager.Instance.currSource.ToString());
            }
        }
        
        
        if (MenuManager.Instance != null && MenuManager.Instance.currentMenuState == MenuStates.OptionsMenu)
		{		
			// Rebuilt every OnGUI call, so the label tracks cache changes live; the array is read
			// at indices 0, 2 and 1 for the three labelled entries.
			adsString = "Cached Status:" 
                + "\nCBDefault"  + PluginsManager.AllAdsStates[0]
                + "\nCBDeath:" + PluginsManager.ChartboostDeathAdCached
                + "\nPHDeafult:" + PluginsManager.AllAdsStates[2]
                + "\nPHDeath:" + PluginsManager.PlayHaven_IsAdCached(true)
                + "\nRM:" + PluginsManager.AllAdsStates[1];
            
            GUI.Label (new Rect (0.0f, Screen.height/4, 200.0f, 100.0f), adsString);
            
            
			// Each ad button follows one pattern: show the ad only if one is cached, then request
			// caching either way, so every press refills the cache for the next test.
			if (GUI.Button (new Rect (0.0f, Screen.height/2, 100, 50), "CBDefault"))
			{
				if(PluginsManager.ChartboostIsCached)
                {
					PluginsManager.Chartboost_ShowInterstitial (null);
				}
				
				PluginsManager.Chartboost_CacheInterstitial (null);
			}
			if (GUI.Button (new Rect (0.0f, Screen.height * 0.75f, 100, 50), "CBDeath"))
			{
				if(PluginsManager.ChartboostDeathAdCached)
                {
					PluginsManager.Chartboost_ShowInterstitial ("DeathHighScore");
				}
				
				PluginsManager.Chartboost_CacheInterstitial ("DeathHighScore");
			}
            
            if (GUI.Button (new Rect (Screen.width- 100, Screen.height/4, 100, 50), "PHDefault"))
            {
                if (PluginsManager.PlayHaven_IsAdCached(false))
				{
					PluginsManager.PlayHaven_ShowAd (false);
				}
				
				PluginsManager.PlayHaven_CacheAd (false);
            }
			
			if (GUI.Button (new Rect (Screen.width- 100, Screen.height/2, 100, 50), "PHDeath"))
			{
				if(PluginsManager.PlayHaven_IsAdCached(true))
				{
					PluginsManager.PlayHaven_ShowAd (true);
				}
				
				PluginsManager.PlayHaven_CacheAd (true);
			}
			
			if (GUI.Button (new Rect (Screen.width- 100, Screen.height * 0.75f, 100, 50), "RM"))
			{
				if(PluginsManager.revombIsCached)
				{
					PluginsManager.Revmob_ShowInterstitial ();
				}
				
				PluginsManager.Revmob_LoadInterstitial ();
			}
		}
		
		// The URL box, speed label and preset buttons are available only on the main menu after
		// loading has finished.
		if(LoadingManager.instance.IsLoadingDone && MenuManager.Instance.currentMenuState == MenuStates.MainMenu)
		{
			url = GUI.TextArea(urlTextAreaRect, url);
			
			// GUI.Button is evaluated first, so the button is always drawn; the URL checks run
			// only on the frame it was clicked.
			if (GUI.Button(loadSettingsBtnRect, "Load Settings") 
				&& url != string.Empty && url != "Add settings url here!")
			{
				www = new WWW(url);
				status = "Loading..";
				// The coroutine is started by name, which lets StopCoroutine address it by the
				// same name.
				StartCoroutine ("WaitWhileDownload", www);
			}
			
			GUI.Label(loadStatusLabelRect, status);
			
			if (GameManager.Instance != null && GameManager.Instance.currentState != null)
			{
			    // Speed is shown in the normal game and in the tutorial alike.
			    if (GameManager.Instance.currentState.Name == "playingGame" || GameManager.Instance.currentState.Name == "playingTutorial")
    			{
    				GUI.Label(new Rect(0, 120.0f, Screen.width, Screen.height * 0.33333334f - 120.0f),
    						"Speed: " + GameManager.Instance.PlayerController.Speed);
    			}
			}

            // The preset buttons load bundled TextAssets as the Default source, and each asset
            // must be assigned in the inspector.
            if (GUI.Button(allObstaclesRect, "All Obstacles"))
            {
                DifficultyManager.Instance.LoadSettings(obstacleWithPowerUps.text, DifficultyManager.SettingsSourceType.Default);
            }

            if (GUI.Button(wallTeeRect, "Wall Tee"))
            {

                DifficultyManager.Instance.LoadSettings(TeeSettings.text, DifficultyManager.SettingsSourceType.Default);
            }

            if(GUI.Button(turnSettingsRect, "Turns"))
            {
                DifficultyManager.Instance.LoadSettings(turnsSettings.text, DifficultyManager.SettingsSourceType.Default);
            }

            if (GUI.Button(woodenBridgeRect, "StraightOnly"))
            {
                DifficultyManager.Instance.LoadSettings(StrightOnlySettings.text, DifficultyManager.SettingsSourceType.Default);
            }

            if (GUI.Button(BreakableOnlyRect, "Breakable Only"))
            {
                DifficultyManager.Instance.LoadSettings(BreakableObstacleOnlySettings.text, DifficultyManager.SettingsSourceType.Default);
            }

            if (GUI.Button(RooftopOnlyRect, "RooftopOnly"))
            {
                DifficultyManager.Instance.LoadSettings(RooftopOnly.text, DifficultyManager.SettingsSourceType.Default);
            }

            if (GUI.Button(defaultsRect, "Default Settings"))
            {
                // Restores the settings text that DifficultyManager itself holds, rather than a
                // preset assigned to this component.
                DifficultyManager.Instance.LoadSettings(DifficultyManager.Instance.settingsXML.text, DifficultyManager.SettingsSourceType.Default);
            }
		}
	}
    
    /// <summary>
    /// Waits on a WWW download, then applies its text as WebServer-sourced settings, reporting each
    /// outcome through the status label.
    /// </summary>
    IEnumerator WaitWhileDownload(WWW www)
    {
        Debug.Log("Downloading...");
		// This check runs before the download has been waited on; any error is logged and copied
		// to status.
		if (www.error != null)
		{
			Debug.Log("Error Downloading: " + www.error);
			status = "Error Downloading: " + www.error;	
			StopCoroutine ("WaitWhileDownload");
		}
		// Yielding the WWW suspends the coroutine until the request finishes.
		yield return www;
		Debug.Log("Download Complete!");
		
		if (www.error == null)
		{
			// A completed request with empty text counts as a failure, and nothing is applied.
			if(www.text != string.Empty)
			{										
				// A parse or apply failure inside LoadSettings is caught and shown as status text,
				// so the GUI keeps running.
				try
				{                    
					DifficultyManager.Instance.LoadSettings(www.text, DifficultyManager.SettingsSourceType.WebServer);
					status = "Settings Applied!";
					// The URL is persisted under "SettingsUrl" only after the settings were
					// applied without an exception.
					PlayerPrefs.SetString("SettingsUrl", url);
				}
				catch(Exception e)
				{
					status = "Error: " + e.Message;
				}
			}
			else
			{
                status = "Downloading failed!";
			}
		}
		else
		{
			// A request that finished with an error lands here and shows that error.
			status = "Downloading failed! " + www.error;
		}
    }
	
}
