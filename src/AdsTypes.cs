/// <summary>
/// Ad slots, indexes of PluginsManager.AllAdsStates (the order LDT shows them in).
/// </summary>
public enum AdsTypes
{
	ChartboostDefault,
	RevMob,
	PlayHavenDefault
}
