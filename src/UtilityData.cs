/// <summary>
/// A utility as the store shows it: how many are owned and the price of one more.
/// </summary>
public class UtilityData
{
	public int purchasedCount;
	public int purchaseAmount;
}
