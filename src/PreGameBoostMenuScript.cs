using UnityEngine;

/// <summary>
/// Shown between Play (or Run Again) and the run: start the run with an owned NinjaDash or
/// NinjaSprint, or without a boost.
/// </summary>
public class PreGameBoostMenuScript : TweenedMenu
{
	public UILabel ninjaDashCountLabel;
	public UILabel ninjaSprintCountLabel;
	// TurboRun seconds each boost gives at the start of the run.
	public float ninjaDashSeconds = 5f;
	public float ninjaSprintSeconds = 10f;

	protected override void InitializeMenu()
	{
		Register("PreGameBoostMenu");
	}

	protected override void SetAllValues()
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
