using UnityEngine;

/// <summary>
/// In-run HUD: distance, score and coins of the run, milestone and tutorial messages, tutorial
/// arrows and tilted phone, dust, boost sprites, the pause and skip-tutorial buttons.
/// </summary>
public class HUDMenuScript : Menu
{
	public UILabel distanceLabel;
	public UILabel scoreLabel;
	public UILabel coinsLabel;
	// Latest message: milestones, tutorial prompts and flying messages (and arrows without an
	// arrowLabel).
	public UILabel messageLabel;
	// Tutorial arrows as a word, kept apart so an arrow does not replace the prompt shown with it.
	public UILabel arrowLabel;

	public GameObject pauseButton;
	public GameObject SkipTutorialBtn;
	public GameObject boostSprite;
	public GameObject megaBoostSprite;
	public GameObject dustObject;
	public GameObject tiltedPhoneObject;
	public FlyingCoins flyingCoinsObj;

	public float achievmentMsgSeconds = 2f;
	public float flyingMsgSeconds = 1.5f;
	public float arrowSeconds = 2f;
	public float tiltedPhoneSeconds = 2f;

	public DustCategories currentDust;

	protected override void InitializeMenu()
	{
		ID = "HUDMenu";
		if(MenuManager.Instance != null)
		{
			MenuManager.Instance.AddMenu(ID, this);
		}

		NGUITools.SetActive(gameObject, false);
	}

	public override void ShowMenu()
	{
		isActive = true;
		NGUITools.SetActive(gameObject, true);

		// A HUD that opens (new run, resume, continue) can be paused again.
		DataManager.Instance.canShowPauseMenu = true;
		if(pauseButton != null)
		{
			pauseButton.SetActiveRecursively(true);
		}
		if(SkipTutorialBtn != null)
		{
			SkipTutorialBtn.SetActiveRecursively(false);
		}
		DisableDust();
		HideTiltedPhone();
		HideMessage();
		HideArrow();
		UpdateLabels();
	}

	public override void HideMenu()
	{
		isActive = false;
		NGUITools.SetActive(gameObject, false);
	}

	void Update()
	{
		if(isActive)
		{
			UpdateLabels();
		}
	}

	void UpdateLabels()
	{
		if(GameManager.Instance == null || GameManager.Instance.PlayerController == null)
		{
			return;
		}
		if(distanceLabel != null)
		{
			distanceLabel.text = ((int)GameManager.Instance.PlayerController.DistanceTravelled) + "m";
		}
		if(scoreLabel != null)
		{
			scoreLabel.text = string.Format("{0:#,###0}", (int)GameManager.Instance.PlayerController.LevelDistanceScore);
		}
		if(coinsLabel != null)
		{
			coinsLabel.text = string.Format("{0:#,###0}", GameManager.Instance.coinsCollected);
		}
	}

	#region Messages
	/// <summary>
	/// Distance milestones such as "250m".
	/// </summary>
	public void ShowAchievmentMsg(string msg)
	{
		ShowMessage(msg, achievmentMsgSeconds);
	}

	public void ShowTutoiralMsg(string msg, float seconds)
	{
		ShowMessage(msg, seconds);
	}

	public void ShowTutorialFlyingMsg(string msg)
	{
		ShowMessage(msg, flyingMsgSeconds);
	}

	public void ShowArrow(TutorialArrowsOptions arrow)
	{
		string word;
		switch(arrow)
		{
		case TutorialArrowsOptions.LeftArrow:
			word = "<-";
			break;
		case TutorialArrowsOptions.RightArrow:
			word = "->";
			break;
		case TutorialArrowsOptions.FrontArrow:
			word = "^";
			break;
		case TutorialArrowsOptions.BackArrow:
			word = "v";
			break;
		case TutorialArrowsOptions.BonusMeterArrow:
			word = "^ bonus meter";
			break;
		default:
			word = arrow.ToString();
			break;
		}

		if(arrowLabel == null)
		{
			ShowMessage(word, arrowSeconds);
			return;
		}
		arrowLabel.text = word;
		SetLabelShown(arrowLabel, true);
		CancelInvoke("HideArrow");
		Invoke("HideArrow", arrowSeconds);
	}

	void ShowMessage(string msg, float seconds)
	{
		if(messageLabel == null)
		{
			return;
		}
		messageLabel.text = msg;
		SetLabelShown(messageLabel, true);
		CancelInvoke("HideMessage");
		Invoke("HideMessage", seconds);
	}

	void HideMessage()
	{
		if(messageLabel != null)
		{
			messageLabel.text = string.Empty;
			SetLabelShown(messageLabel, false);
		}
	}

	void HideArrow()
	{
		if(arrowLabel != null)
		{
			arrowLabel.text = string.Empty;
			SetLabelShown(arrowLabel, false);
		}
	}

	void SetLabelShown(UILabel label, bool shown)
	{
		// A label on the HUD object itself stays; only a label object of its own is hidden.
		if(label.gameObject != gameObject)
		{
			label.gameObject.SetActive(shown);
		}
	}
	#endregion

	#region Tutorial phone and dust
	public void ShowTiledPhone()
	{
		if(tiltedPhoneObject != null)
		{
			tiltedPhoneObject.SetActiveRecursively(true);
		}
		CancelInvoke("HideTiltedPhone");
		Invoke("HideTiltedPhone", tiltedPhoneSeconds);
	}

	void HideTiltedPhone()
	{
		if(tiltedPhoneObject != null)
		{
			tiltedPhoneObject.SetActiveRecursively(false);
		}
	}

	public void ShowDust(DustCategories category)
	{
		currentDust = category;
		if(dustObject != null)
		{
			dustObject.SetActiveRecursively(true);
		}
	}

	public void DisableDust()
	{
		if(dustObject != null)
		{
			dustObject.SetActiveRecursively(false);
		}
	}
	#endregion

	#region Button Call...
	void PauseClicked()
	{
		if(DataManager.Instance.canShowPauseMenu)
		{
			DataManager.Instance.Play_ButtonClickSound();
			GameManager.Instance.PauseGame();
			MenuManager.Instance.currentMenuState = MenuStates.PauseMenu;
		}
	}

	void SkipTutorialClicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		TutorialManager.Instance.TutorialCompleted();
	}
	#endregion
}
