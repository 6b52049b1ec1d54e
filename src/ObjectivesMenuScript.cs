/*
 * Lists every objective with its earned state. InitializeMenu creates one row per entry of
 * DataManager's objectives array, and SetAllValues refreshes the rows on each ShowMenu while
 * keeping unearned secret-multiplier objectives hidden. The first opening also shows a one-time
 * help popup whose flag lives in PlayerPrefs. DrawDebugGUI steps a static counter through the
 * objectives to mark them earned or unearned via AchievementManager, refreshing the list after
 * each change.
 */
using UnityEngine;

public class ObjectivesMenuScript : Menu
{
	UITweener ObjectivesMenuTweener;

	bool isOpen;
	
	public	UITweener[] AllMenuButtons;
	
	Vector3 defaultPosition;
	
	ConditionBasedObjectEnablerScript[] AllObjectives;
	public UIDraggablePanel scrollMenu;
	public Vector3 scrollDefaultPos ;
	
	public GameObject objectivePrefab;
	
	ConditionBasedObjectEnablerScript tempObjective;
	GameObject tempGameObject;
	
	
	public UIGrid objectiveParent;
	UIDragPanelContents tempPanel;
	
	string DebugInfo = " ";
	static int indexCounter = 0;

	protected override void InitializeMenu ()
	{
		ID = "ObjectivesMenu";
		
		if(MenuManager.Instance!=null)
		{
			MenuManager.Instance.AddMenu(ID,this);
		}
		
		// Unlike in the completed-objectives menu, the tweener and start position are taken while
		// the object is still active; it is deactivated at the end.
		ObjectivesMenuTweener = gameObject.GetComponent<UITweener>();
		
		defaultPosition = gameObject.transform.position;		
		
		#region Added for Objective
		
		Achievement[] AllAchievements = DataManager.Instance.GetObjectivesArray();
		AllObjectives = new ConditionBasedObjectEnablerScript[AllAchievements.Length];
		
		for(int i=0;i<AllAchievements.Length;i++)
		{
			tempGameObject = 	Instantiate(objectivePrefab,Vector3.zero,Quaternion.identity) as  GameObject;
			
			tempObjective = tempGameObject.GetComponent<ConditionBasedObjectEnablerScript>();
			
			tempPanel = tempGameObject.GetComponent<UIDragPanelContents>();
						
			// Names get two digits as in the completed menu: index 7 becomes Objective07.
			if(i<10)
			{
				tempObjective.gameObject.name = "Objective0"+i;
			}
			else
			{
				tempObjective.gameObject.name = "Objective"+i;	
			}

			// Rows get their earned state at creation; SetAllValues refreshes them on every
			// opening.
			tempObjective.SetValue(AllAchievements[i].Earned,string.Empty,AllAchievements[i].Description);
			tempObjective.transform.parent = objectiveParent.gameObject.transform;
			
			tempPanel.draggablePanel = scrollMenu;
			
			tempObjective.transform.localScale = Vector3.one;
			
			tempObjective.transform.localPosition = new Vector3(tempObjective.transform.localPosition.x,tempObjective.transform.localPosition.y,-1);
			
			tempObjective.index = i;
			AllObjectives[i] = tempObjective;
		}
		#endregion
			
		// This menu's scroll start is y 280, and SetAllValues resets to the same value.
		scrollMenu.transform.localPosition = new Vector3(0,280,0);
		
		objectiveParent.repositionNow = true;
		
		scrollMenu.repositionClipping = true;
		scrollMenu.SetValue(1);
		
		
		NGUITools.SetActive(gameObject,false);
	}		

	public override void ShowMenu()
	{		
		isActive = true;
		ObjectivesMenuTweener.Toggle();
		isOpen = true;
		ObjectivesMenuTweener.Play(isOpen);
		
		NGUITools.SetActive(gameObject,true);
		
		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.gameObject.SetActiveRecursively(false);
		}

		SetAllValues();
		
		DataManager.Instance.Play_MenuOpenSound();
	}
	
	void SetScrollerPosition()
	{
		objectiveParent.repositionNow = true;
		
		scrollMenu.repositionClipping = true;
		scrollMenu.SetValue(1);
	}

	public override void HideMenu()
	{		
		isActive = false;
		ObjectivesMenuTweener.Reset();
		
		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.Reset();
		}
		
		NGUITools.SetActive(gameObject,false);
	}
	
	void SetAllValues()
	{
		Achievement[] objectiveAccheiveArr = DataManager.Instance.GetObjectivesArray();
		// Row i shows entry i, so the array must keep the same length and order it had at
		// creation.
		for (int i = 0; i < objectiveAccheiveArr.Length; i++)
		{
			// An unearned secret multiplier row is hidden; once earned, it takes the SetValue
			// branch like any other row.
			if(objectiveAccheiveArr[i].Name.Contains("SECRET MULTIPLIER")==true && objectiveAccheiveArr[i].Earned==false)
			{
				AllObjectives[i].gameObject.SetActiveRecursively(false);
			}
			else
			{
				AllObjectives[i].SetValue(objectiveAccheiveArr[i].Earned, string.Empty,objectiveAccheiveArr[i].Description);	
			}

		}
		
		scrollMenu.transform.localPosition = new Vector3(0,280,0);
		
		Invoke("SetScrollerPosition",0.1f);
		
		#region Help for Objectives
		// The flag is written before the popup shows, so the help appears once per PlayerPrefs
		// store; the main menu's DeletePrefs debug button brings it back.
		if(!PlayerPrefs.HasKey("isMultiplierPopupShown"))
		{
			PlayerPrefs.SetInt("isMultiplierPopupShown",1);
			MenuManager.Instance.popupRef.ShowPopup(string.Empty,"Complete these objectives to permanently increase your multiplier and score even higher!",null,null,PopUpType.Ok,PopUpSize.Normal,"Yes","No","Ok");
		}
		#endregion
	}
	
	void TweenFinished()
	{
		
		if(isOpen)
		{
			foreach(UITweener tempTweener in AllMenuButtons)
			{
				tempTweener.gameObject.SetActiveRecursively(true);
				tempTweener.enabled = true;
				
				tempTweener.Play(true);
			}
		}
		else
		{
		}
	}
	
	public override void DrawDebugGUI()
	{
		if(isActive)
		{
			GUI.Label(new Rect(0,Screen.height/2-50,110,50),"index Counter : "+indexCounter.ToString());
			
			if(GUI.Button(new Rect(0,Screen.height/2-25,100,50),"Obj Complete"))
			{
				// indexCounter is static, so all instances share it and it persists across
				// openings. Complete marks index indexCounter earned, then advances; it acts only
				// for values 0 to Length-1.
				if(indexCounter<AllObjectives.Length && indexCounter>=0)
				{
					AchievementManager.Instance.SetAchievement(indexCounter,true);
					SetAllValues();
					indexCounter++;
				}
				scrollMenu.repositionClipping=true;
				scrollMenu.SetValue(1);
			}
			
			if(GUI.Button(new Rect(Screen.width-100,Screen.height/2-25,100,50),"Obj Uncomplete"))
			{
				// Uncomplete steps back first, then unmarks: with 3 objectives all completed the
				// counter is 3, drops to 2, and index 2 is unmarked.
				if(indexCounter<=AllObjectives.Length && indexCounter>0)
				{
					indexCounter--;
					AchievementManager.Instance.SetAchievement(indexCounter,false);
					SetAllValues();
				}
				scrollMenu.repositionClipping=true;
				scrollMenu.SetValue(1);
			}
			
			if(GUI.Button(new Rect(0,Screen.height*.75f-25,100,50),"ResetObjectives"))
			{
				AchievementManager.Instance.ResetAllAchievementsToUnEarned();
				SetAllValues();	
				indexCounter =0;
				scrollMenu.repositionClipping=true;
				scrollMenu.SetValue(1);
			}
			
			// Skip advances without marking, so the next Complete acts on the following objective.
			if(GUI.Button(new Rect(Screen.width-100,Screen.height*.75f-25,100,50),"SkipObjective"))
			{
				if(indexCounter<AllObjectives.Length && indexCounter>=0)
				{
					indexCounter++;
				}
			}
		}
	}
	
	void BackBtnClicked()
	{
		if(MenuManager.Instance != null){
			DebugInfo = "BackBtnClicked";
			MenuManager.Instance.ShowPreviousMenu();
			DataManager.Instance.Play_ButtonClickSound();
		}
		// The analytics event is logged even when MenuManager is missing, because it sits outside
		// the check.
		PluginsManager.Flurry_LogEvent("Multipliers_Back");
		Debug.Log("Flurry: Apsalar:Multipliers_Back");
	}
}
