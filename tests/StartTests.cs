using System;
using System.IO;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartShowsTheMainMenuWithItsDebugButtons()
	{
		StringWriter log = new StringWriter();
		TextWriter error = Console.Error;
		Console.SetError(log);
		Start();
		Console.SetError(error);
		Assert.DoesNotContain("already exists", log.ToString());
		Assert.DoesNotContain("EXCEPTION", log.ToString());
		string screen = Show();
		Assert.Equal(MenuStates.MainMenu, MenuState);
		Assert.Equal("showingMainMenu", GameManager.Instance.currentState.Name);
		Assert.Contains("FREE APPS", screen);
		foreach (string button in new[] { "DeletePrefs", "1 Min. Test\\nNotification", "1 Hour. All\\nNotification",
			"Normal\\nNotification", "Load Settings", "All Obstacles", "Wall Tee", "Turns", "StraightOnly",
			"Breakable Only", "RooftopOnly", "Default Settings" })
			Assert.Contains("[" + button + "]", screen);
	}
}
