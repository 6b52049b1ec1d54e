using System;
using UnityEngine;

/// <summary>
/// Generic popup over any screen (MenuManager.popupRef): a title, a message and either Yes/No or a
/// single Ok button. It has no menu state; it shows and hides itself.
/// </summary>
public class PopUpMenuScript : Menu
{
	public UILabel titleLabel;
	public UILabel messageLabel;
	public GameObject yesButton;
	public GameObject noButton;
	public GameObject okButton;
	public UILabel yesLabel;
	public UILabel noLabel;
	public UILabel okLabel;

	public PopUpType currentType;
	public PopUpSize currentSize;

	Action yesCallback;
	Action noCallback;

	protected override void InitializeMenu()
	{
		ID = "PopUp";
		if(MenuManager.Instance != null)
		{
			MenuManager.Instance.AddPermenentMenu(ID, this);
		}

		NGUITools.SetActive(gameObject, false);
	}

	public void ShowPopup(string title, string message, Action yes, Action no, PopUpType type, PopUpSize size,
		string yesText, string noText, string okText)
	{
		yesCallback = yes;
		noCallback = no;
		currentType = type;
		currentSize = size;

		ShowMenu();

		SetText(titleLabel, title);
		SetText(messageLabel, message);
		SetText(yesLabel, yesText);
		SetText(noLabel, noText);
		SetText(okLabel, okText);

		SetShown(yesButton, type == PopUpType.YesNo);
		SetShown(noButton, type == PopUpType.YesNo);
		SetShown(okButton, type != PopUpType.YesNo);
	}

	public override void ShowMenu()
	{
		isActive = true;
		NGUITools.SetActive(gameObject, true);
	}

	public override void HideMenu()
	{
		isActive = false;
		NGUITools.SetActive(gameObject, false);
	}

	void SetText(UILabel label, string text)
	{
		if(label != null)
		{
			label.text = text;
		}
	}

	void SetShown(GameObject button, bool shown)
	{
		if(button != null)
		{
			button.SetActiveRecursively(shown);
		}
	}

	#region Button Call...
	void YesClicked()
	{
		Close(yesCallback);
	}

	void NoClicked()
	{
		Close(noCallback);
	}

	void OkClicked()
	{
		Close(yesCallback);
	}

	/// <summary>
	/// Hides first, so a callback that opens another popup or menu is not undone.
	/// </summary>
	void Close(Action callback)
	{
		yesCallback = null;
		noCallback = null;
		DataManager.Instance.Play_ButtonClickSound();
		HideMenu();
		if(callback != null)
		{
			callback();
		}
	}
	#endregion
}
