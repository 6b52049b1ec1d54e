using UnityEngine;

/// <summary>
/// A menu that slides in with the UITweener on its object and shows its buttons when that tween
/// ends ("TweenFinished"), as each menu of the first version does on its own; the menus added
/// since share it.
/// </summary>
public class TweenedMenu : Menu
{
	UITweener menuTweener;

	bool isOpen;
	public UITweener[] AllMenuButtons = new UITweener[0];

	Vector3 defaultPosition;

	/// <summary>
	/// Registers the menu under id and hides it, keeping its tween and start position.
	/// </summary>
	protected void Register(string id)
	{
		ID = id;
		if(MenuManager.Instance != null)
		{
			MenuManager.Instance.AddMenu(ID, this);
		}

		NGUITools.SetActive(gameObject, false);
		menuTweener = gameObject.GetComponent<UITweener>();
		defaultPosition = gameObject.transform.position;
	}

	public override void ShowMenu()
	{
		isActive = true;
		menuTweener.Toggle();
		isOpen = true;
		menuTweener.Play(isOpen);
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
		menuTweener.Reset();

		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.Reset();
		}

		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// Fills the menu's labels each time it opens.
	/// </summary>
	protected virtual void SetAllValues()
	{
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
}
