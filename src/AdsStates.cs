/// <summary>
/// Where an ad slot stands: nothing asked yet, being cached, ready, or just shown.
/// </summary>
public enum AdsStates
{
	NA,
	Caching,
	Cached,
	Shown
}
