using UnityEngine;

/// <summary>
/// Pause screen over a run: Resume (back into the same run), Restart (a new run) and Main Menu
/// (the run ends without results).
/// </summary>
public class PauseMenuScript : TweenedMenu
{
	protected override void InitializeMenu()
	{
		Register("PauseMenu");
	}

	#region Button Call...
	/// <summary>
	/// Back to the HUD under this menu; isGameWasResumed keeps HUD_OnSelect from restarting the
	/// level.
	/// </summary>
	void ResumeClicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.isGameWasResumed = true;
		MenuManager.Instance.ShowPreviousMenu();
		GameManager.Instance.UnpauseGame();
	}

	/// <summary>
	/// Back to the HUD with isGameWasResumed false: HUD_OnSelect, coming from the pause menu,
	/// starts the level again and resets the game.
	/// </summary>
	void RestartClicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		PowerUpsManager.Instance.ClearAll();
		GameManager.Instance.UnpauseGame();
		DataManager.Instance.isGameWasResumed = false;
		MenuManager.Instance.ShowPreviousMenu();
	}

	/// <summary>
	/// Ends the run without results (its power-ups dropped) and goes back to the main menu.
	/// </summary>
	void MainMenuClicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.isGameWasResumed = false;
		PowerUpsManager.Instance.ClearAll();
		GameManager.Instance.UnpauseGame();
		GameManager.Instance.QuitRun();
		DataManager.Instance.OpenMainMenu();
	}
	#endregion
}
