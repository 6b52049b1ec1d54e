/*
 * Drives the main menu. It registers itself with MenuManager under its ID and shows or hides its
 * game object. Each button handler switches the menu state, starts play or opens the more-apps
 * content, and logs an analytics event through PluginsManager. ShowMenu refreshes the more-apps
 * button and asks GameManager for any pending popup. PlayGameClicked starts play at once, except
 * in the tutorial when the game scene is not loaded yet: then it waits for the loading screen's
 * completion callback. DrawDebugGUI adds on-screen test buttons while the menu is active.
 */
using UnityEngine;
using ChartboostSDK;

public class MainMenuScript : Menu
{
	public 	UIImageButton MoreCoinsButton;
	public UILabel moreAppLable;
	
	/// <summary>
	/// Read once in InitializeMenu; it decides whether DrawDebugGUI offers the QA menu button.
	/// </summary>
	bool isQABuild = false;
	
	string DebugInfo = " ";
	protected override void InitializeMenu()
	{
		ID = "MainMenu";
		if(MenuManager.Instance!=null)
		{
			MenuManager.Instance.AddMenu(ID,this);
		}
		
		// The menu starts hidden; only ShowMenu makes it visible again.
		NGUITools.SetActive(gameObject,false);
		isQABuild = PluginsManager.IsQABuild();
	}
	
	
	public override void ShowMenu()
	{				
		// An interstitial is requested each time the menu opens, ahead of the ShowInterstitial
		// call in PlayGameClicked.
		Chartboost.cacheInterstitial(CBLocation.Default);
		GameManager.Instance.CheckPopup();
		isActive = true;
		NGUITools.SetActive(gameObject,true);
		
		// The more-apps button only appears when PluginsManager reports the more-apps content as
		// cached; its sprite is reset either way.
		if(PluginsManager.ChartboostMoreAppsIsCached)
		{
			MoreCoinsButton.gameObject.SetActiveRecursively(true);
		}
		else
		{
			MoreCoinsButton.gameObject.SetActiveRecursively(false);	
		}
		MoreCoinsButton.ResetSprite();
		
		moreAppLable.text="FREE APPS";
	}

	public override void HideMenu()
	{		
		isActive = false;
		NGUITools.SetActive(gameObject,false);
	}

	public override void DrawDebugGUI()
	{
		// Buttons sit at the left edge, 100 by 50, and the -25 centres each on a fraction of the
		// screen height: with Screen.height 800 their tops are at 175, 375, 495, 615 and 695.
		if(isActive)
		{
			if(GUI.Button(new Rect(0,Screen.height/4-25,100,50),"DeletePrefs"))
			{
				PlayerPrefs.DeleteAll();
			}
			
			// The three notification buttons pick one of three flag states:
			// testingLocalNotficationToSchedual only, allMsgAfterOneMin only, or neither.
			if(GUI.Button(new Rect(0,Screen.height/2-25,100,50),"1 Min. Test\nNotification"))
			{
				PluginsManager.testingLocalNotficationToSchedual=true;
				PluginsManager.allMsgAfterOneMin=false;
			}
			if(GUI.Button(new Rect(0,Screen.height*.65f-25,100,50),"1 Hour. All\nNotification"))
			{
				PluginsManager.testingLocalNotficationToSchedual=false;
				PluginsManager.allMsgAfterOneMin=true;
			}
			
			if(GUI.Button(new Rect(0,Screen.height*.8f-25,100,50),"Normal\nNotification"))
			{
				PluginsManager.testingLocalNotficationToSchedual=false;
				PluginsManager.allMsgAfterOneMin=false;
			}
			
			if(isQABuild)
			{
				if(GUI.Button(new Rect(0,Screen.height*.9f-25,100,50),"QAMenu"))
				{
					MenuManager.Instance.currentMenuState = MenuStates.QAMenu;
				}
			}
		}
	}
	
	void PlayGameClicked()
	{
		
		// The interstitial is cached and shown before the MenuManager check, so it happens even
		// when the rest of the handler is skipped.
		Chartboost.cacheInterstitial(CBLocation.Default);
		AdManager._instance.ShowInterstitial();
		
		Debug.LogError("admob hai yahan");
		if(MenuManager.Instance != null){
			
			// In the tutorial with the scene still loading, play is deferred: PlayButtonExecute is
			// stored as the loading screen's LoadingCompleted callback and later runs the same two
			// steps as the loaded branch.
			if(DataManager.Instance.isTutorialOn){
				if(LoadGameSceneWithProgressScript.Instance.isGameSceneLoaded){
					Debug.Log("GameScene is Loaded");
					if(GameManager.Instance.Player!=null)
						GameManager.Instance.Player.DisableShurikanThrowForSometime();
					MenuManager.Instance.PlayButtonClicked();
				}else{
					SimpleLoadingScreen.Instance.Show();
					SimpleLoadingScreen.Instance.LoadingCompleted = PlayButtonExecute;
				}
			}else{
				
				// Outside the tutorial play starts at once; the loading screen is only shown over
				// it while the scene is still loading.
				if(LoadGameSceneWithProgressScript.Instance.isGameSceneLoaded){
					Debug.Log("GameScene is Loaded");
				}else{
					SimpleLoadingScreen.Instance.Show();
				}
				
				if(GameManager.Instance.Player!=null)
					GameManager.Instance.Player.DisableShurikanThrowForSometime();
				
				Debug.Log("play button clicked");
				MenuManager.Instance.PlayButtonClicked();
			}
			PluginsManager.Flurry_LogEvent("MainMenu_PlayGame");
			Debug.Log("Flurry: Apsalar:MainMenu_PlayGame");
		}
	}
	
	/// <summary>
	/// Runs when loading completes, with no MenuManager null check, so MenuManager.Instance must
	/// exist by then.
	/// </summary>
	void PlayButtonExecute()
	{
		if(GameManager.Instance.Player!=null)
			GameManager.Instance.Player.DisableShurikanThrowForSometime();
		MenuManager.Instance.PlayButtonClicked();
	}
	void ObjectivesClicked()
	{
		// Each menu-switch handler plays the click sound, sets MenuManager.currentMenuState and
		// logs an analytics event, all only when MenuManager exists.
		if(MenuManager.Instance != null){
			DebugInfo = "Objectives";
			DataManager.Instance.Play_ButtonClickSound();
			
			MenuManager.Instance.currentMenuState = MenuStates.ObjectivesMenu;
			PluginsManager.Flurry_LogEvent("MainMenu_Multipliers");
			Debug.Log("Flurry: Apsalar:MainMenu_Multipliers");
			
		}
		
	}
	void StatsClicked()
	{
		if(MenuManager.Instance != null){
			DebugInfo = "Stats";
			DataManager.Instance.Play_ButtonClickSound();
			MenuManager.Instance.currentMenuState = MenuStates.StatsMenu;
			PluginsManager.Flurry_LogEvent("MainMenu_Stats");
			Debug.Log("Flurry: Apsalar:MainMenu_Stats");
		}
		
	}
	
	void StoreClicked()
	{
		// As in PlayGameClicked, the interstitial is shown before the MenuManager check.
		AdManager._instance.ShowInterstitial();
		
		if(MenuManager.Instance != null){
			  Debug.Log ("-------------main menu script gv");
			DebugInfo = "Store";
			DataManager.Instance.Play_ButtonClickSound();
			MenuManager.Instance.currentMenuState = MenuStates.StoreMenu;
			PluginsManager.Flurry_LogEvent("MainMenu_Store");
			Debug.Log("Flurry: Apsalar:MainMenu_Store");
		}
	}
	
	void OptionsClicked()
	{
		
		if(MenuManager.Instance != null){

			DebugInfo = "Options";
			DataManager.Instance.Play_ButtonClickSound();
			MenuManager.Instance.currentMenuState = MenuStates.OptionsMenu;
			PluginsManager.Flurry_LogEvent("MainMenu_Options");
			Debug.Log("Flurry: Apsalar:MainMenu_Options");
		}
		
	}
	
	void MoreCoinsClicked()
	{
		if(MenuManager.Instance != null){
			DebugInfo = "MoreCoins";
			DataManager.Instance.Play_ButtonClickSound();
			Debug.Log("MainMenuScript:MoreCoinsClicked");
			// PluginsManager shows the more-apps content; the menu state is left unchanged.
			PluginsManager.Chartboost_ShowMoreApps();
			PluginsManager.Flurry_LogEvent("MainMenu_ChartboostMoreApps");
			Debug.Log("Flurry: Apsalar:MainMenu_ChartboostMoreApps");
		}
	}
}
