using UnityEngine;
using System.Globalization;

/// <summary>
/// One store row: count or progress, price, status and level. A power-up row (one that gets
/// SetItemDescription) shows "FULL" as its price once its level reaches DataManager.maxPowerUp.
/// </summary>
public class MultipleDataHandlerScript : MonoBehaviour
{
	public UILabel countLabel;
	public UILabel priceLabel;
	public UILabel statusLabel;
	public UILabel descriptionLabel;

	int price;
	int level;
	bool hasLevel;

	/// <summary>
	/// Utilities pass (owned count, price), power-ups (progress bar point, price of the next level).
	/// </summary>
	public void SetValue(float progressOrCount, int newPrice)
	{
		price = newPrice;
		if(countLabel != null)
		{
			countLabel.text = progressOrCount.ToString(CultureInfo.InvariantCulture);
		}
		SetPriceLabel();
	}

	/// <summary>
	/// Characters pass (price, status); the price is empty once the character is owned.
	/// </summary>
	public void SetValue(string newPrice, string status)
	{
		if(priceLabel != null)
		{
			priceLabel.text = newPrice;
		}
		if(statusLabel != null)
		{
			statusLabel.text = status;
		}
	}

	/// <summary>
	/// The store calls this right after SetValue, so the price label is set again here.
	/// </summary>
	public void SetItemDescription(int newLevel)
	{
		level = newLevel;
		hasLevel = true;
		if(descriptionLabel != null)
		{
			descriptionLabel.text = "Level " + newLevel;
		}
		SetPriceLabel();
	}

	void SetPriceLabel()
	{
		if(priceLabel == null)
		{
			return;
		}
		if(hasLevel && level >= DataManager.Instance.maxPowerUp)
		{
			priceLabel.text = "FULL";
		}
		else
		{
			priceLabel.text = price.ToString();
		}
	}
}
