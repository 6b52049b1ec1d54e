/// <summary>
/// The menu screens MenuManager switches between. MenuManager indexes its State array by these
/// values, so they must run 0..N-1 in declaration order.
/// </summary>
public enum MenuStates
{
	MainMenu,
	ObjectivesMenu,
	StatsMenu,
	StoreMenu,
	OptionsMenu,
	MoreCoins,
	RestartMenu,
	PauseMenu,
	HUD,
	ObjectivesCompletedMenu,
	ContinueMenu,
	PreGameBoostMenu,
	QAMenu
}
