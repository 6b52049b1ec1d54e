/*
 * Shows the objectives just completed. InitializeMenu builds one row per objective from a prefab.
 * Each ShowMenu fills the first rows with DataManager's recent achievements, hides the rest, and
 * shows the next objective and the current multiplier. The panel tween plays on open, and the
 * buttons stay inactive until TweenFinished plays their tweens. The scroll panel is reset at once
 * and laid out again 0.1 s later by SetScrollerPosition.
 */
using UnityEngine;

public class ObjectivesCompletedMenuScript : Menu
{
	UITweener ObjectivesCompletedMenuTweener;

	bool isOpen;
	public	UITweener[] AllMenuButtons;
	
	Vector3 defaultPosition;
	
	public ConditionBasedObjectEnablerScript[] AllObjectives;
	public UIDraggablePanel scrollMenu;
	public UIGrid objScrollGrid;
	public Vector3 scrollDefaultPos ;
	public ValueEditScript nextObjectiveTitle;
	public ValueEditScript nextObjectiveDetail;
	public ValueEditScript multipler;
	
	public GameObject objectivePrefab;
	
	
	public UIGrid objectiveParent;
	ConditionBasedObjectEnablerScript tempObjective;
	GameObject tempGameObject;
	UIDragPanelContents tempPanel;
	
	string DebugInfo = " ";
	static int indexCounter = 0;

	protected override void InitializeMenu ()
	{
		ID = "ObjectivesCompletedMenu";
		
		
		
		if(MenuManager.Instance!=null)
		{
			
			MenuManager.Instance.AddMenu(ID,this);
		}
		
		
		Achievement[] AllAchievements = DataManager.Instance.GetObjectivesArray();
		
		AllObjectives = new ConditionBasedObjectEnablerScript[AllAchievements.Length];
		
		
		for(int i=0;i<AllAchievements.Length;i++)
		{
			tempGameObject = 	Instantiate(objectivePrefab,Vector3.zero,Quaternion.identity) as  GameObject;
			
			tempObjective = tempGameObject.GetComponent<ConditionBasedObjectEnablerScript>();
			
			tempPanel = tempGameObject.GetComponent<UIDragPanelContents>();
						
			// Indexes below 10 get a leading zero so every name has at least two digits: index 3
			// becomes Objective03, index 12 Objective12.
			if(i<10)
			{
				tempObjective.gameObject.name = "Objective0"+i;
			}
			else
			{
				tempObjective.gameObject.name = "Objective"+i;	
			}
			
			// Each row goes under the grid, scrolls with scrollMenu, is kept at unit scale and
			// sits at z -1.
			tempObjective.transform.parent = objectiveParent.gameObject.transform;
			
			tempPanel.draggablePanel = scrollMenu;
			
			tempObjective.transform.localScale = Vector3.one;
			
			tempObjective.transform.localPosition = new Vector3(tempObjective.transform.localPosition.x,tempObjective.transform.localPosition.y,-1);
			
			tempObjective.index = i;
			AllObjectives[i] = tempObjective;
		}
		
		// Once all rows exist, the grid is laid out and the panel is scrolled to value 1, before
		// the menu is hidden.
		objectiveParent.repositionNow = true;
		

		
		scrollMenu.transform.localPosition = new Vector3(0,125,0);
		scrollMenu.repositionClipping = true;
		scrollMenu.SetValue(1);
		
		
		NGUITools.SetActive(gameObject,false);
		
		// The tweener and start position are taken after the object is deactivated.
		ObjectivesCompletedMenuTweener = gameObject.GetComponent<UITweener>();
		
		defaultPosition = gameObject.transform.position;
	}		

	public override void ShowMenu()
	{		
		isActive = true;
		ObjectivesCompletedMenuTweener.Toggle();
		isOpen = true;
		ObjectivesCompletedMenuTweener.Play(isOpen);
		
		NGUITools.SetActive(gameObject,true);
		
		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.gameObject.SetActiveRecursively(false);
		}

		SetAllValues();
		DataManager.Instance.Play_MenuOpenSound();
	}

	public override void HideMenu()
	{	
		isActive = false;
		ObjectivesCompletedMenuTweener.Reset();
		
		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.Reset();
		}
		
		NGUITools.SetActive(gameObject,false);
	}
	
	void SetAllValues()
	{
		Achievement[] RecentAchievments = DataManager.Instance.GetRecentAchievments();
		// Rows are filled in order from index 0, so the recent list must be no longer than
		// AllObjectives or the indexing fails.
		for(int i=0;i<RecentAchievments.Length;i++)
		{
			AllObjectives[i].SetValue(true,string.Empty,RecentAchievments[i].Description);
		}
		
		// Rows past the recent count are hidden; the loop above shows them again on a later
		// opening with more entries.
		for(int i=RecentAchievments.Length;i<AllObjectives.Length;i++)
		{
			AllObjectives[i].gameObject.SetActiveRecursively(false);
		}
		
		// The title label is cleared and the next objective's description goes into the detail
		// label.
		Achievement tempNextLocked = DataManager.Instance.GetNextAchievement();
		nextObjectiveDetail.SetValue(tempNextLocked.Description);
		nextObjectiveTitle.SetValue(string.Empty);
		multipler.SetValue(DataManager.Instance.GetMultiplier()+"");
		
		scrollMenu.transform.localPosition = new Vector3(0,125,0);
		
		// Layout is deferred 0.1 s, until after this call has shown or hidden rows.
		Invoke("SetScrollerPosition",0.1f);
	}
	
	void SetScrollerPosition()
	{
		objectiveParent.repositionNow = true;
		
		scrollMenu.repositionClipping = true;
		scrollMenu.SetValue(1);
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
			
			
		}
	}

	/// <summary>
	/// Returns to the previous menu before playing the click sound.
	/// </summary>
	void NextBtnClicked()
	{
		if(MenuManager.Instance != null){
			DebugInfo = "BackBtnClicked";
			MenuManager.Instance.ShowPreviousMenu();
			DataManager.Instance.Play_ButtonClickSound();
		}
	}
}
