/// <summary>
/// Power-ups: the first five are raised level by level in the store; Ressurection is the revive.
/// </summary>
public enum PowerUpTypes
{
	MegaCoin,
	CoinMagnet,
	Invisibility,
	TurboRun,
	CoinsValue,
	Ressurection
}
