using UnityEngine;

/// <summary>
/// Options screen: the switch that turns the tutorial on again, and Back. The ad test buttons over
/// it are drawn by LDT.
/// </summary>
public class OptionsMenuScript : TweenedMenu
{
	public UILabel tutorialStateLabel;

	protected override void InitializeMenu()
	{
		Register("OptionsMenu");
	}

	protected override void SetAllValues()
	{
		if(tutorialStateLabel != null)
		{
			tutorialStateLabel.text = DataManager.Instance.isTutorialOn ? "Tutorial: On" : "Tutorial: Off";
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
