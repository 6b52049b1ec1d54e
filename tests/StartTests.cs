/*
 * Checks that startup logs no duplicate-instance message or exception and lands on the main menu,
 * listing its debug buttons in square brackets.
 */
using System;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartShowsTheMainMenuWithItsDebugButtons()
	{
		string log = Log(Start);
		Assert.DoesNotContain("already exists", log);
		Assert.DoesNotContain("EXCEPTION", log);
		string screen = Show();
		Assert.Equal(MenuStates.MainMenu, MenuState);
		Assert.Equal("showingMainMenu", GameManager.Instance.currentState.Name);
		Assert.Contains("FREE APPS", screen);
		// Captions are matched as shown text, so line breaks appear as a literal backslash-n.
		foreach (string button in new[] { "DeletePrefs", "1 Min. Test\\nNotification", "1 Hour. All\\nNotification",
			"Normal\\nNotification", "Load Settings", "All Obstacles", "Wall Tee", "Turns", "StraightOnly",
			"Breakable Only", "RooftopOnly", "Default Settings" })
			Assert.Contains("[" + button + "]", screen);
	}
}
