/// <summary>
/// A power-up as the store shows it: its level (0..DataManager.maxPowerUp) and the price of the
/// next level (0 at the top).
/// </summary>
public class PowerUpData
{
	public int purchaseCount;
	public int purchaseAmout;
}
