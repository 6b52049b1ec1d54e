/// <summary>
/// The segment category of a difficulty level, set on SegmentsGenerator.CurrentPlayerCategory.
/// </summary>
[System.Serializable]
public class PlayerCategory
{
	// Whether a sideways swipe away from a turn trips.
	public bool trippingEnabled;
}
