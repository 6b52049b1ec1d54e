using UnityEngine;

/// <summary>
/// Offered from the third death of a run: continue for coins (the price rises with every
/// continue) or give up and see the results.
/// </summary>
public class ContinueMenuScript : Menu
{
	UITweener ContinueMenuTweener;

	bool isOpen;
	public UITweener[] AllMenuButtons = new UITweener[0];

	Vector3 defaultPosition;

	public UILabel priceLabel;

	protected override void InitializeMenu()
	{
		ID = "ContinueMenu";
		if(MenuManager.Instance != null)
		{
			MenuManager.Instance.AddMenu(ID, this);
		}

		NGUITools.SetActive(gameObject, false);
		ContinueMenuTweener = gameObject.GetComponent<UITweener>();
		defaultPosition = gameObject.transform.position;
	}

	public override void ShowMenu()
	{
		isActive = true;
		ContinueMenuTweener.Toggle();
		isOpen = true;
		ContinueMenuTweener.Play(isOpen);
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
		ContinueMenuTweener.Reset();

		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.Reset();
		}

		NGUITools.SetActive(gameObject, false);
	}

	void SetAllValues()
	{
		if(priceLabel != null)
		{
			priceLabel.text = string.Format("{0:#,###0}", DataManager.Instance.GetContinuePrice());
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
	/// <summary>
	/// The HUD is opened before the revive: PlayerController.Die acts only on the HUD, and
	/// HUD_OnSelect coming from this menu does not restart the level.
	/// </summary>
	void ContinueClicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		int price = DataManager.Instance.GetContinuePrice();
		if(DataManager.Instance.GetRemainingCoins() >= price)
		{
			DataManager.Instance.DecreaseCoins(price);
			DataManager.Instance.continueCount++;
			MenuManager.Instance.currentMenuState = MenuStates.HUD;
			GameManager.Instance.PlayerController.RessurectAfterDeath();
		}
		else
		{
			MenuManager.Instance.OutOfMoneyPopup();
		}
	}

	void GiveUpClicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		GameManager.Instance.EndGame();
	}
	#endregion
}
