using UnityEngine;

/// <summary>
/// QA screen, reached from the main menu's debug button on QA builds. It has only Back.
/// </summary>
public class QAMenuScript : TweenedMenu
{
	protected override void InitializeMenu()
	{
		Register("QAMenu");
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
	#endregion
}
