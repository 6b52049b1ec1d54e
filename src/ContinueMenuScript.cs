using UnityEngine;

/// <summary>
/// Offered from the third death of a run: continue for coins (the price rises with every
/// continue) or give up and see the results.
/// </summary>
public class ContinueMenuScript : TweenedMenu
{
	public UILabel priceLabel;

	protected override void InitializeMenu()
	{
		Register("ContinueMenu");
	}

	protected override void SetAllValues()
	{
		if(priceLabel != null)
		{
			priceLabel.text = string.Format("{0:#,###0}", DataManager.Instance.GetContinuePrice());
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
