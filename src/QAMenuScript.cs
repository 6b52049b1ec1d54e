using UnityEngine;

/// <summary>
/// QA screen, reached from the main menu's debug button on QA builds. It has only Back.
/// </summary>
public class QAMenuScript : Menu
{
	UITweener QAMenuTweener;

	bool isOpen;
	public UITweener[] AllMenuButtons = new UITweener[0];

	Vector3 defaultPosition;

	protected override void InitializeMenu()
	{
		ID = "QAMenu";
		if(MenuManager.Instance != null)
		{
			MenuManager.Instance.AddMenu(ID, this);
		}

		NGUITools.SetActive(gameObject, false);
		QAMenuTweener = gameObject.GetComponent<UITweener>();
		defaultPosition = gameObject.transform.position;
	}

	public override void ShowMenu()
	{
		isActive = true;
		QAMenuTweener.Toggle();
		isOpen = true;
		QAMenuTweener.Play(isOpen);
		NGUITools.SetActive(gameObject, true);

		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.gameObject.SetActiveRecursively(false);
		}

		DataManager.Instance.Play_MenuOpenSound();
	}

	public override void HideMenu()
	{
		isActive = false;
		gameObject.transform.position = defaultPosition;
		QAMenuTweener.Reset();

		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.Reset();
		}

		NGUITools.SetActive(gameObject, false);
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
	#endregion
}
