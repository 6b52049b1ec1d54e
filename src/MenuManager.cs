/*
 * Drives the game's menus as a state machine. Each MenuStates value has a State: its begin handler
 * opens the matching Menu by ID and pushes the state on menuStack, and its end handler hides that
 * menu. Assigning currentMenuState records the previous state and passes the new State to the
 * inherited UpdateState. ShowPreviousMenu walks back through menuStack, and openMainMenu clears
 * it. Initialize must run first, because it builds the dictionaries, the State table and the
 * stack; before that, state changes only update fields, and AddMenu and AddPermenentMenu fail on
 * the null dictionaries.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : StateImplementor 
{	
		//The following Strings are the IDs for each menu
		public const string mainMenuID = "MainMenu";

		public const string objectivesMenuID = "ObjectivesMenu";
		public const string objectivesCompletedMenuID = "ObjectivesCompletedMenu";
		public const string StatsMenuID = "StatsMenu";
		public const string StoreMenuID = "StoreMenu";
		public const string OptionsMenuID = "OptionsMenu";
		public const string MoreCoinsID = "MoreCoinsMenu";
		public const string RestartMenuID = "RestartMenu";	
		public const string PauseMenuID = "PauseMenu";
		public const string HUDID = "HUDMenu";
		public const string ContinueMenuID = "ContinueMenu";
		public const string PreGameBoostMenu="PreGameBoostMenu";
		public const string QAMenuID="QAMenu";
	//The following bool determines weather or not we are using temp menus
	public bool CreatMenus;
	
	
	//Our static Instance of a MenuManager
	private static MenuManager instance = null;
	/// <summary>
	/// While unset, searches the scene with FindObjectOfType and caches the result; returns null
	/// when no MenuManager exists.
	/// </summary>
	public static MenuManager Instance{	
		get{
			if( instance == null && FindObjectOfType(typeof(MenuManager)) as MenuManager != null){
				instance = FindObjectOfType(typeof(MenuManager)) as MenuManager;
			}	
			return instance;
			}
	}
	Menu currentMenu;
	public Menu CurrentMenu{
		get{
			return currentMenu;
		}
	}
	
	bool tutorialReactivated;
	public bool TutorialReactivated{
		get{
			return tutorialReactivated;
		}set{
			tutorialReactivated = value;
		}
	}
	//Show Debug menu's
	public bool ShowDebugGUI;
	public bool PluginDebugGUI;
	//Our main Dictionary of menus
	Dictionary<string,Menu> menuDict=null;
	Dictionary<string,Menu> permanentMenuDict=null;
	/// <summary>
	/// Holds MenuStates values boxed as objects, newest on top; each begin handler pushes its own
	/// state.
	/// </summary>
	public System.Collections.Stack menuStack=null;
	
	State[] menuStatesObjects;
	
	/// <summary>
	/// Set by ShowPreviousMenu to the state popped off the top, and to MainMenu by openMainMenu.
	/// </summary>
	public MenuStates lastMenuPopID;
	
	public MenuStates _currentMenuState;
	public MenuStates currentMenuState{
		get
		{
			return _currentMenuState;
		}
		// _previousMenuState is updated before UpdateMenuState runs, so begin handlers such as
		// HUD_OnSelect read the state being left through previousMenuState. Assigning the current
		// value again still calls UpdateMenuState.
		set
		{	
			Debug.Log ("_previousMenuState = " + _previousMenuState);
			
			_previousMenuState = _currentMenuState;
			_currentMenuState = value;
			UpdateMenuState( _currentMenuState);
		}
	
	}
	
	private MenuStates _previousMenuState;
	
	public MenuStates previousMenuState{
		get{
			return _previousMenuState;
		}
	}
	
	public HUDMenuScript hudRef;
	public PopUpMenuScript popupRef;
	public MenuStateSaver menuStateSaverRef;
	public MoreCoinMenuScript moreCoinsMenuRef;
	/// <summary>
	/// Initialize Menu's, the MenuManager and its Tools
	/// </summary>
	public void Initialize()
	{	
                // Runs on every call; the rest of the method runs only on the first call, while
                // menuDict is still null.
                PluginsManager.InitializeGameCenter();

		//Initialize our various Dictionaries, Lists and References
		if(menuDict==null)
		{
		menuStack=new System.Collections.Stack();
		menuDict = new Dictionary<string, Menu>();
		permanentMenuDict=new Dictionary<string, Menu>();
		IntializeStates();
		
		// FindObjectsOfType returns only active Menu objects, so inactive menus get no
		// InitializeMenu message.
		Menu[] menus = (Transform.FindObjectsOfType(typeof(Menu)) as Menu[]);
		for(int i = 0; i<menus.Length ; ++i)
		{
			foreach(Menu m in menus)
			{
				m.gameObject.SendMessage("InitializeMenu", SendMessageOptions.DontRequireReceiver);
			}
		}
		DataManager .Instance.SwitchCharacter (DataManager.Instance.currentCharacter);
		}
	}
	
	/// <summary>
	/// This function adds your menu to the Dictionary, which allows you to call them by any ID that you want.
	/// Simply use this function as AddMenu(i.e. MenuID, i.e. Menu).
	/// </summary>
	/// <param name="ID">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="menuName">
	/// A <see cref="Menu"/>
	/// </param>
	public void AddPermenentMenu(string ID, Menu aMenu)
	{
		// A null menu or a null or empty ID is rejected with an error; a duplicate ID keeps the
		// first menu and logs an error.
		if(aMenu != null && ID != null && ID != String.Empty)
		{
			if(permanentMenuDict.ContainsKey(ID))
			{
				Debug.LogError("Menu ID " + ID + " already exists in MenuManager Dictionary");
			}else
			{
				permanentMenuDict.Add(ID, aMenu);
			}
		}else
		{
			Debug.LogError("Trying to add an invalid menu to MenuManager, either menuobj or ID was NULL");
		}
	}
	/// <summary>
	/// Same rules as AddPermenentMenu, but fills menuDict, the dictionary that OpenMenu and
	/// CloseMenu search.
	/// </summary>
	public void AddMenu(string ID, Menu aMenu)
	{
		if(aMenu != null && ID != null && ID != String.Empty)
		{
			if(menuDict.ContainsKey(ID))
			{
				Debug.LogError("Menu ID " + ID + " already exists in MenuManager Dictionary");
			}else
			{
				menuDict.Add(ID, aMenu);
			}
		}else
		{
			Debug.LogError("Trying to add an invalid menu to MenuManager, either menuobj or ID was NULL");
		}
	}
	
	/// <summary>
	/// Opens the menu by its ID
	/// </summary>
	/// <param name="menuID">
	/// A <see cref="System.String"/>
	/// </param>
	private void OpenMenu(string menuID)
	{
		// An unknown ID logs an error and leaves currentMenu unchanged, but the calling begin
		// handler still pushes its state.
		if(menuDict.ContainsKey(menuID))
		{	
			Debug.Log ("i had key....");
			menuDict[menuID].ShowMenu();
			currentMenu = menuDict[menuID];
		}else
		{
			Debug.LogError("Menu ID " + menuID + " does NOT exist in MenuManager Dictionary");
		}
	}
	
	/// <summary>
	/// Closes the menu by its ID
	/// </summary>
	/// <param name="menuID">
	/// A <see cref="System.String"/>
	/// </param>
	private void CloseMenu(string menuID)
	{
		if(menuDict.ContainsKey(menuID))
		{	
			menuDict[menuID].HideMenu();
		}else
		{
			Debug.LogError("Menu ID " + menuID + " does NOT exist in MenuManager Dictionary");
		}
	}
	
	
	#region states and their functions
	
	/// <summary>
	/// This function sets up all of the states and states values as well as their defined functions.
	/// </summary>
	void IntializeStates()
	{	
		// One State per MenuStates name, stored at the index of its position. The (int) casts
		// below reach the right State only when the enum values run from 0 to n-1 with no gaps.
		menuStatesObjects = new State[System.Enum.GetNames(typeof(MenuStates)).Length];
		for(int i = 0; i < menuStatesObjects.Length; ++i)
		{
			menuStatesObjects[i] = new State(System.Enum.GetNames(typeof(MenuStates))[i]);
		}
		
		menuStatesObjects[(int)MenuStates.MainMenu].OnStateBegin		= MainMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.MainMenu].OnStateEnded		= MainMenu_OnEnd;
		
		menuStatesObjects[(int)MenuStates.ObjectivesMenu].OnStateBegin 	= ObjectivesMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.ObjectivesMenu].OnStateEnded 	= ObjectivesMenu_OnEnd;
		
		menuStatesObjects[(int)MenuStates.StatsMenu].OnStateBegin 		= StatsMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.StatsMenu].OnStateEnded 		= StatsMenu_OnEnd;
		
		menuStatesObjects[(int)MenuStates.StoreMenu].OnStateBegin 		= StoreMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.StoreMenu].OnStateEnded 		= StoreMenu_OnEnd;
		
		menuStatesObjects[(int)MenuStates.OptionsMenu].OnStateBegin 	= OptionsMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.OptionsMenu].OnStateEnded 	= OptionsMenu_OnEnd;
		
		menuStatesObjects[(int)MenuStates.MoreCoins].OnStateBegin 		= MoreCoins_OnSelect;
        menuStatesObjects[(int)MenuStates.MoreCoins].OnStateEnded 		= MoreCoins_OnEnd;
		
		menuStatesObjects[(int)MenuStates.RestartMenu].OnStateBegin 	= RestartMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.RestartMenu].OnStateEnded 	= RestartMenu_OnEnd;
		
		menuStatesObjects[(int)MenuStates.PauseMenu].OnStateBegin 		= PauseMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.PauseMenu].OnStateEnded 		= PauseMenu_OnEnd;
		
		menuStatesObjects[(int)MenuStates.HUD].OnStateBegin 			= HUD_OnSelect;
        menuStatesObjects[(int)MenuStates.HUD].OnStateEnded 			= HUD_OnEnd;

		menuStatesObjects[(int)MenuStates.ObjectivesCompletedMenu].OnStateBegin 	= ObjectivesCompletedMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.ObjectivesCompletedMenu].OnStateEnded 	= ObjectivesCompletedMenu_OnEnd;

		
		menuStatesObjects[(int)MenuStates.ContinueMenu].OnStateBegin 		= ContinueMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.ContinueMenu].OnStateEnded 		= ContinueMenu_OnEnd;

		menuStatesObjects[(int)MenuStates.PreGameBoostMenu].OnStateBegin 		= PreGameMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.PreGameBoostMenu].OnStateEnded 		= PreGameMenu_OnEnd;
		
        menuStatesObjects[(int)MenuStates.QAMenu].OnStateBegin 		= QAMenu_OnSelect;
        menuStatesObjects[(int)MenuStates.QAMenu].OnStateEnded 		= QAMenu_OnEnd;

	}
	/// <summary>
	/// These are state functions...
	/// Functions for each state to do special things
	///  ex MainMenu_OnSelect lets us know we are going to the MainMenu...
	/// and MainMenu_OnEnd lets us know we are practically gone from that state 
	/// </summary>
	/// 
	void MainMenu_OnSelect()
	{	
		// Entering the main menu marks the game paused; HUD_OnSelect clears this when a new run
		// starts.
		DataManager.Instance.isGamePaused = true;
		OpenMenu(MenuManager.mainMenuID);
		menuStack.Push (MenuStates.MainMenu);
	}
	bool MainMenu_OnEnd(State newState)
	{
		CloseMenu(MenuManager.mainMenuID);
		return true;
	}
	void ObjectivesMenu_OnSelect()
	{
		OpenMenu(MenuManager.objectivesMenuID);
		menuStack.Push (MenuStates.ObjectivesMenu);
	}
	bool ObjectivesMenu_OnEnd(State newState)
	{
		CloseMenu(MenuManager.objectivesMenuID);
		return true;
	}
	void StatsMenu_OnSelect()
	{
		OpenMenu(MenuManager.StatsMenuID);
		menuStack.Push (MenuStates.StatsMenu);
	}
	bool StatsMenu_OnEnd(State newState)
	{
		CloseMenu(MenuManager.StatsMenuID);
		return true;
	}
	void StoreMenu_OnSelect()
	{
		OpenMenu(MenuManager.StoreMenuID);
		menuStack.Push (MenuStates.StoreMenu);
	}
	bool StoreMenu_OnEnd(State newState)
	{
		CloseMenu(MenuManager.StoreMenuID);
		return true;
	}
	void OptionsMenu_OnSelect()
	{
		OpenMenu(MenuManager.OptionsMenuID);
		menuStack.Push (MenuStates.OptionsMenu);
	}
	bool OptionsMenu_OnEnd(State newState)
	{
		CloseMenu(MenuManager.OptionsMenuID);
		return true;
	}
	void MoreCoins_OnSelect()
	{
		OpenMenu(MenuManager.MoreCoinsID);
		menuStack.Push (MenuStates.MoreCoins);
	}
	bool MoreCoins_OnEnd(State newState)
	{
		CloseMenu(MenuManager.MoreCoinsID);
		return true;
	}
	void RestartMenu_OnSelect()
	{
		OpenMenu(MenuManager.RestartMenuID);
		menuStack.Push (MenuStates.RestartMenu);
	}
	bool RestartMenu_OnEnd(State newState)
	{
		// Moving to the pause menu returns false before CloseMenu, so the restart menu is not
		// hidden; PauseMenu_OnEnd does the same toward the restart menu.
		if(newState == menuStatesObjects[(int)MenuStates.PauseMenu])
		{
			return false;
		}
		
		CloseMenu(MenuManager.RestartMenuID);
		return true;
	}
	void PauseMenu_OnSelect()
	{
		OpenMenu(MenuManager.PauseMenuID);
		menuStack.Push(MenuStates.PauseMenu);
	}
	bool PauseMenu_OnEnd(State newState)
	{
		if(newState == menuStatesObjects[(int)MenuStates.RestartMenu])
		{
			return false;
		}
		
		CloseMenu(MenuManager.PauseMenuID);
		return true;
	}
	void HUD_OnSelect()
	{
		// The popup is hidden before the HUD opens, whatever state came before.
		popupRef.HideMenu();
		
		OpenMenu(MenuManager.HUDID);
		menuStack.Push (MenuStates.HUD);
		// A resumed game skips all run setup. Otherwise, coming from ContinueMenu keeps the
		// current run, while any other previous state unpauses, plays the start cutscene and
		// starts the level. Coming from RestartMenu or PauseMenu also resets the game data, after
		// StartLevel has been called.
		if(!DataManager.Instance.isGameWasResumed )
		{
			DataManager.Instance.isHighScoreWasDone = false;
			if(previousMenuState != MenuStates.ContinueMenu)
			{
				DataManager.Instance.isGamePaused = false;
				GameManager.Instance.PlayStartRunCutScene();
				GameManager.Instance.StartLevel();
			}
			
			if(previousMenuState == MenuStates.RestartMenu ||
			   previousMenuState == MenuStates.PauseMenu)
			{
				DataManager.Instance.ResetGame();
			}
		}
		// Runs for resumed runs and new runs alike.
		hudRef.flyingCoinsObj.ResetFlyCoinGenerator();
		GameManager.Instance.enableDeathTrigger = false;
				
	}
	bool HUD_OnEnd(State newState)
	{
		CloseMenu(MenuManager.HUDID);

		return true;
	}

	void ObjectivesCompletedMenu_OnSelect()
	{
		OpenMenu(MenuManager.objectivesCompletedMenuID);
		menuStack.Push (MenuStates.ObjectivesCompletedMenu);
		
	}
	bool ObjectivesCompletedMenu_OnEnd(State newState)
	{
		CloseMenu (MenuManager.objectivesCompletedMenuID);
		return true;
	}

	void ContinueMenu_OnSelect()
	{
		OpenMenu(MenuManager.ContinueMenuID);
		menuStack.Push (MenuStates.ContinueMenu);
	}
	bool ContinueMenu_OnEnd(State newState)
	{
		// Going to the restart menu pops one more entry off menuStack, so the continue menu is not
		// kept as a step to go back to.
		if(newState == menuStatesObjects[(int)MenuStates.RestartMenu])
		{
			menuStack.Pop ();
		}
		CloseMenu(MenuManager.ContinueMenuID);
		return true;
	}
	
	void PreGameMenu_OnSelect()
	{		
		OpenMenu(MenuManager.PreGameBoostMenu);
		Debug.Log("Push " + "PreGameMenu_OnSelect");
		{
			menuStack.Push (MenuStates.PreGameBoostMenu);
		}
	}
	bool PreGameMenu_OnEnd(State newState)
	{
		// Going to the HUD pops one entry off menuStack, so the boost menu is not kept as a step
		// to go back to from the HUD.
		if(newState == menuStatesObjects[(int)MenuStates.HUD])
		{
			menuStack.Pop ();
		}
		
		CloseMenu(MenuManager.PreGameBoostMenu);
		return true;
	}
	void QAMenu_OnSelect()
	{
		OpenMenu(MenuManager.QAMenuID);
		menuStack.Push (MenuStates.QAMenu);
	}
	bool QAMenu_OnEnd(State newState)
	{
		CloseMenu(MenuManager.QAMenuID);
		return true;
	}
		/// <summary>
	/// Updates the state of the menu...
	/// This calls the UpdateState Function from the StateImplementor Class
	///  and uses our State objects Array variable
	/// </summary>
	/// <param name="newState">
	/// A <see cref="MenuStates"/>
	/// </param>
	void UpdateMenuState(MenuStates newState)
	{		
		// Before Initialize menuDict is null, so no transition runs, although the setter has
		// already changed the current and previous states.
		if(menuDict != null)
		{
			UpdateState(menuStatesObjects[(int)newState]);
		}
	}
	#endregion
	
	
	/// <summary>
	/// Pops the current state, then pops the one below and assigns it, and its begin handler pushes
	/// it back. Example: [MainMenu, StoreMenu] becomes [MainMenu], with MainMenu reopened and
	/// lastMenuPopID set to StoreMenu. With one entry the stack is left empty and the state
	/// unchanged; with none, Pop throws InvalidOperationException.
	/// </summary>
	public void ShowPreviousMenu()
	{			
		if(menuDict != null)
		{	
			Debug.Log ("--------------------");
			lastMenuPopID = (MenuStates)menuStack.Pop ();
			Debug.Log ("lastMenuPopID = " + lastMenuPopID);
			Debug.Log ("menuStack.Count = " + menuStack.Count);
			
			if(menuStack.Count > 0)
			{
				currentMenuState = (MenuStates)menuStack.Pop ();
			}
			Debug.Log ("lastMenuPopID = " + currentMenuState);
		}
	}
	
	public void openMainMenu()
	{	
		if(menuDict != null)
		{
			lastMenuPopID = MenuStates.MainMenu;
			// Clearing first leaves only the MainMenu entry that MainMenu_OnSelect pushes.
			menuStack.Clear ();
			currentMenuState = MenuStates.MainMenu;
		}
	}
	
	public void OutOfMoneyPopup()
	{
		// Yes switches to the MoreCoins menu through PopupYesClicked; No has no callback.
		popupRef.ShowPopup(string.Empty, "You don't have enough coins, get more?", PopupYesClicked, null, PopUpType.YesNo, PopUpSize.Shrink,
				"Yes", "No", "Ok");
	}
	public void PopupYesClicked()
	{
		currentMenuState = MenuStates.MoreCoins;
	}
	public void PlayButtonClicked()
	{
		// With the tutorial on, the run starts straight in the HUD with enemies placed for the
		// start; otherwise the boost menu comes first.
		DataManager.Instance.continueCount = 0;
		DataManager.Instance.Play_StartGame();
		DataManager.Instance.Resume_BGSound();
		if(DataManager.Instance.isTutorialOn)
		{
			Instance.currentMenuState = MenuStates.HUD;
			EnemiesHandlerScript.Instance.PositionForStartingRun();
		}else if(!DataManager.Instance.isTutorialOn)
		{
			Instance.currentMenuState = MenuStates.PreGameBoostMenu;
		}
	}

	public void AfterDeathMenuShowLogic()
	{
		// Fewer than 3 recorded deaths ends the game at once; from the third death on, the
		// continue menu is offered. Example: DeathCounter 2 calls EndGame, and 3 shows
		// ContinueMenu.
		if(DataManager.Instance.DeathCounter < 3)
		{
			Debug.Log ("****EndGame*****");
			GameManager.Instance.EndGame();
		}else
		{
			Debug.Log("****ContinueMenu*****");
			Instance.currentMenuState = MenuStates.ContinueMenu;
		}
	}
}

/// <summary>
/// Plain data with a product title, id and quantity, and no behaviour of its own.
/// </summary>
public class PHVGCData{
		public string ProductTitle;
		public string productid;
		public int quantity;
}
