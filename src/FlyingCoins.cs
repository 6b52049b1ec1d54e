using UnityEngine;

/// <summary>
/// Generator of the coins that fly to the HUD counter. The HUD resets it each time it opens.
/// </summary>
public class FlyingCoins : MonoBehaviour
{
	public int coinsGenerated;

	public void ResetFlyCoinGenerator()
	{
		coinsGenerated = 0;
	}
}
