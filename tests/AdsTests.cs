/*
 * Drives the game through GameTest's command host and checks ads, analytics events, the link
 * button and a few scene objects by reading the captured console log and the scene dump from Show.
 * Each test starts on a freshly built scene with its own PlayerPrefs file, so preferences set
 * here, such as pro mode or deleted prefs, last only through Restart calls within that test. Log
 * captures the output of a list of commands. The private Count tallies literal occurrences in that
 * output, so a test can require that an event sequence happened exactly once or twice.
 */
using System;
using System.Text.RegularExpressions;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
	/// <summary>
	/// The options overlay's status text when all five placements hold an ad; the doubled backslash
	/// puts a literal backslash and n in the string, not a line break.
	/// </summary>
	const string AllCached = "Cached Status:\\nCBDefaultCached\\nCBDeath:True\\nPHDeafult:Cached\\nPHDeath:True\\nRM:Cached";

	static int Count(string text, string part)
	{
		// Escaping makes the part match literally, so dots and other regex symbols in log lines
		// count as plain text; matches do not overlap, so a block found twice counts 2.
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	[Fact]
	public void PlayAndStoreShowTheInterstitialAndLoadTheNext()
	{
		// Store and Play are the two screen changes that each show one interstitial, which gives
		// the expected count of 2 for the whole close-and-reload sequence.
		string log = Log("tap StoreClicked", "frames 30", "tap BackBtnClicked", "frames 30", "tap PlayGameClicked");
		// The block includes the LOG: prefixes the host puts on later lines, so the four events
		// must appear in this order with nothing between them.
		Assert.Equal(2, Count(log, "HandleInterstitialOpened event received\nLOG: HandleInterstitialClosing event received\n"
			+ "LOG: HandleInterstitialClosed event received\nLOG: HandleInterstitialLoaded event received."));
		Assert.DoesNotContain("not ready", log);
	}

	[Fact]
	public void OptionsOverlayButtonsShowACachedAdAndAskForTheNext()
	{
		// Forty frames let the options screen finish opening, so its overlay buttons exist for the
		// gui commands that follow.
		Run("tap OptionsClicked", "frames 40");
		Assert.Contains(AllCached, Show());
		// One press per placement, then one frame for the replacement ads to be requested; each
		// placement must show exactly once, and the status must read all cached again.
		string log = Log("gui CBDefault", "gui CBDeath", "gui PHDefault", "gui PHDeath", "gui RM", "frames 1");
		foreach (string ad in new[] { "Chartboost: showing interstitial at Default", "Chartboost: showing interstitial at DeathHighScore",
			"PlayHaven: showing default ad", "PlayHaven: showing death ad", "RevMob: showing interstitial" })
			Assert.Equal(1, Count(log, ad));
		Assert.Contains(AllCached, Show());

		// An ad used up elsewhere: the text follows, the first press only caches, the second shows.
		Chartboost.showInterstitial(CBLocation.Default);
		// One frame lets the status text notice that the default placement was used outside the
		// overlay.
		Run("frames 1");
		Assert.Contains("CBDefaultShown", Show());
		Assert.DoesNotContain("showing", Log("gui CBDefault", "frames 1"));
		Assert.Contains(AllCached, Show());
		Assert.Contains("showing interstitial at Default", Log("gui CBDefault"));
	}

	[Fact]
	public void ProModeShowsNoAd()
	{
		// Restart rebuilds the scene on the same prefs file, so the flag written here is already
		// in place when the new scene starts.
		PlayerPrefs.SetInt("ENABLE_PRO_MOD", 1);
		Restart();
		Run("tap OptionsClicked", "frames 40");
		string log = Log("gui CBDefault", "gui CBDeath", "gui PHDefault", "gui PHDeath", "gui RM", "frames 1");
		// In pro mode none of the five buttons shows an ad, yet the status still reports every
		// placement cached.
		Assert.DoesNotContain("showing", log);
		Assert.Contains(AllCached, Show());
	}

	[Fact]
	public void DeathAfterAHighScoreShowsTheDeathAd()
	{
		// With the tutorial off, 200 frames after Start end the first run in a death. The match
		// accepts either of the two death ads because the one chosen is stored in prefs.
		DataManager.Instance.isTutorialOn = false;
		string log = Log("tap PlayGameClicked", "frames 40", "tap StartClicked", "frames 200");
		Assert.Equal(MenuStates.RestartMenu, MenuState);
		Assert.Matches("PlayHaven: showing death ad|Chartboost: showing interstitial at DeathHighScore", log);
	}

	[Fact]
	public void MoreAppsButtonShowsAndOpensMoreApps()
	{
		Assert.Contains("MainMenu/MoreAppsBtn/MoreAppsLabel: FREE APPS", Show());
		// Two taps log two more-apps calls, so a repeated press is not suppressed.
		Assert.Equal(2, Count(Log("tap MoreCoinsClicked", "tap MoreCoinsClicked"), "Chartboost: showing more-apps page at Default"));
	}

	[Fact]
	public void FirstAppOpenIsLoggedOnTheFirstStartOnly()
	{
		// DeletePrefs clears the saved flag, so the next start counts as the first; the second
		// Restart then reads the prefs that the first one wrote.
		Run("gui DeletePrefs");
		Assert.Contains("Flurry: FirstAppOpen", Log(Restart));
		Assert.DoesNotContain("FirstAppOpen", Log(Restart));
	}

	[Fact]
	public void OpenUrlButtonOpensItsUrl()
	{
		Assert.Contains("OpenURL: https://www.facebook.com/", Log("tap OpenUrlButton"));
	}

	[Fact]
	public void RotateOffsetAndAnimationDoTheirWorkEachFrame()
	{
		// Each object prints its position followed by an angle. Over the 25 frames below the
		// rotator gains 45 degrees and the texture offset 0.25, which is 1.8 degrees and 0.01 per
		// frame.
		Assert.Contains("Rotator (-200.0, 0.0, 0.0) 18.0  ScrollingTexture (-200.0, 0.0, -5.0) 0.0 offset (0.09, 0.00)", Show());
		Run("frames 25");
		Assert.Contains("Rotator (-200.0, 0.0, 0.0) 63.0  ScrollingTexture (-200.0, 0.0, -5.0) 0.0 offset (0.34, 0.00)", Show());
		Run("frames 67");
		Assert.Contains("offset (0.00, 0.00)", Show());
		// The animation is checked only by its settings: it must not start by itself, and it must
		// loop.
		Animation animation = GameObject.Find("Animated").GetComponent<Animation>();
		Assert.False(animation.playAutomatically);
		Assert.Equal(WrapMode.Loop, animation.wrapMode);
	}

	[Fact]
	public void PlayerMovementMovesItsObjectAndPauseStopsIt()
	{
		string screen = Show();
		Assert.Contains("Mover (-195.0, 1.0, 4.0) 0.0", screen);
		Assert.Contains("gui label: AccelX: 0, forward: (0.0, 0.0, 1.0)", screen);
		Assert.Contains("[Pause]", screen);
		// Although paused, the object gains 0.4 on z, one frame's step at 0.4 per frame. After the
		// second press un-pauses it, it gains 4.0 over ten frames.
		Run("gui Pause", "tilt 0.25", "frames 10");
		screen = Show();
		Assert.Contains("Mover (-195.0, 1.0, 4.4) 0.0", screen);
		Assert.Contains("AccelX: 0.25", screen);
		Run("gui Pause", "frames 10");
		Assert.Contains("Mover (-195.0, 1.0, 8.4) 0.0", Show());
		// A tilt change moves it sideways once; a jump is 50 up against 10 down, a second each.
		Run("tilt 0.5", "key space");
		Assert.Contains("Mover (-195.3, 1.8, 9.2) 0.0", Show());
		// Held, an arrow key turns it once.
		Run("key left", "frames 3");
		// The left turn shows as 270 degrees, a quarter turn counted back from 0.
		Assert.Contains("Mover (-196.5, 1.0, 9.6) 270.0", Show());
	}

	[Fact]
	public void ObjectLoaderMakesOneCopyHoweverOftenItStarts()
	{
		// The loader clones its prefab when it starts. Instantiating a second loader and giving it
		// two frames to start must still leave a single clone.
		Assert.Equal(1, Count(Show(), "Testing(Clone)"));
		UnityEngine.Object.Instantiate(GameObject.Find("ObjectLoader"));
		Run("frames 2");
		Assert.Equal(1, Count(Show(), "Testing(Clone)"));
	}
}
