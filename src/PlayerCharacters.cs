/// <summary>
/// The store's characters, in the order of its rows (StoreMenuScript.AllCharacter). Character0 is
/// owned from the start; Character3 is the fast one.
/// </summary>
public enum PlayerCharacters
{
	Character0,
	Character1,
	Character2,
	Character3
}
