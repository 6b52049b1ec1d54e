/// <summary>
/// The dust the HUD shows: the chaser's dust after a trip, and on a death by the chaser.
/// </summary>
public enum DustCategories
{
    OnTrip,
    OnDeath
}
