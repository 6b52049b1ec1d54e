using UnityEngine;

/// <summary>
/// Shown between Play (or Run Again) and the run: start the run with an owned NinjaDash or
/// NinjaSprint, or without a boost.
/// </summary>
public class PreGameBoostMenuScript : Menu
{
	UITweener PreGameBoostMenuTweener;

	bool isOpen;
	public UITweener[] AllMenuButtons = new UITweener[0];

	Vector3 defaultPosition;

	public UILabel ninjaDashCountLabel;
	public UILabel ninjaSprintCountLabel;
	// TurboRun seconds each boost gives at the start of the run.
	public float ninjaDashSeconds = 5f;
	public float ninjaSprintSeconds = 10f;

	protected override void InitializeMenu()
	{
		ID = "PreGameBoostMenu";
		if(MenuManager.Instance != null)
		{
			MenuManager.Instance.AddMenu(ID, this);
		}

		NGUITools.SetActive(gameObject, false);
		PreGameBoostMenuTweener = gameObject.GetComponent<UITweener>();
		defaultPosition = gameObject.transform.position;
	}

	public override void ShowMenu()
	{
		isActive = true;
		PreGameBoostMenuTweener.Toggle();
		isOpen = true;
		PreGameBoostMenuTweener.Play(isOpen);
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
		PreGameBoostMenuTweener.Reset();

		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.Reset();
		}

		NGUITools.SetActive(gameObject, false);
	}

	void SetAllValues()
	{
		if(ninjaDashCountLabel != null)
		{
			ninjaDashCountLabel.text = DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaDash).purchasedCount.ToString();
		}
		if(ninjaSprintCountLabel != null)
		{
			ninjaSprintCountLabel.text = DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaSprint).purchasedCount.ToString();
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

	/// <summary>
	/// Opening the HUD starts the level (HUD_OnSelect), so the boost is given right after.
	/// </summary>
	void StartRun(float boostSeconds)
	{
		MenuManager.Instance.currentMenuState = MenuStates.HUD;
		if(boostSeconds > 0)
		{
			PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.TurboRun, boostSeconds);
		}
	}

	#region Button Call...
	void NinjaDashClicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		if(DataManager.Instance.UseUtility(UtilitiesTypes.NinjaDash))
		{
			StartRun(ninjaDashSeconds);
		}
	}

	void NinjaSprintClicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		if(DataManager.Instance.UseUtility(UtilitiesTypes.NinjaSprint))
		{
			StartRun(ninjaSprintSeconds);
		}
	}

	void StartClicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		StartRun(0);
	}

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
