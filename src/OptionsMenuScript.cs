using UnityEngine;

/// <summary>
/// Options screen: the switch that turns the tutorial on again, and Back. The ad test buttons over
/// it are drawn by LDT.
/// </summary>
public class OptionsMenuScript : Menu
{
	UITweener OptionsMenuTweener;

	bool isOpen;
	public UITweener[] AllMenuButtons = new UITweener[0];

	Vector3 defaultPosition;

	public UILabel tutorialStateLabel;

	protected override void InitializeMenu()
	{
		ID = "OptionsMenu";
		if(MenuManager.Instance != null)
		{
			MenuManager.Instance.AddMenu(ID, this);
		}

		NGUITools.SetActive(gameObject, false);
		OptionsMenuTweener = gameObject.GetComponent<UITweener>();
		defaultPosition = gameObject.transform.position;
	}

	public override void ShowMenu()
	{
		isActive = true;
		OptionsMenuTweener.Toggle();
		isOpen = true;
		OptionsMenuTweener.Play(isOpen);
		NGUITools.SetActive(gameObject, true);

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
		gameObject.transform.position = defaultPosition;
		OptionsMenuTweener.Reset();

		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.Reset();
		}

		NGUITools.SetActive(gameObject, false);
	}

	void SetAllValues()
	{
		if(tutorialStateLabel != null)
		{
			tutorialStateLabel.text = DataManager.Instance.isTutorialOn ? "Tutorial: On" : "Tutorial: Off";
		}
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
	}

	#region Button Call...
	void BackBtnClicked()
	{
		if(MenuManager.Instance != null)
		{
			DataManager.Instance.Play_ButtonClickSound();
			MenuManager.Instance.ShowPreviousMenu();
		}
	}

	/// <summary>
	/// Turns the tutorial on again: the next Play runs it, and its lesson events are marked
	/// "_reactivated".
	/// </summary>
	void TutorialClicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.isTutorialOn = true;
		MenuManager.Instance.TutorialReactivated = true;
		SetAllValues();
	}
	#endregion
}
