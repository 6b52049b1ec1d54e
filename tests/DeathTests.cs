/*
 * Plays whole runs with taps, swipes and frame steps, then checks how each death ends: the death
 * text, the restart or continue screen, the saved stats, the coin buckets and the stored death-ad
 * choice. Play starts a run from the main menu and RunAgain starts one from the restart screen.
 * Both pass their arguments to the local Run, which splits each string on '|', so a fixed sequence
 * such as JumpAndSlide travels as one argument. Value and Number read labels from the scene dump,
 * so they see only what is on screen at that moment. Every timing is a count of the host's frame
 * steps.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Normal runs: the tests switch the tutorial off before Play (a user gets there by finishing or skipping it).
public class DeathTests : GameTest
{
	/// <summary>
	/// Jump 45 frames in, then slide 27 frames later. With this the run clears both obstacles and
	/// later ends at the turn by falling off the path.
	/// </summary>
	const string JumpAndSlide = "frames 45|swipe up|frames 27|swipe down";

	void Play(params string[] then)
	{
		DataManager.Instance.isTutorialOn = false;
		Run("tap PlayGameClicked", "frames 30", "tap StartClicked");
		Run(then);
	}

	void RunAgain(params string[] then)
	{
		Run("tap RunAgainClicked", "frames 30", "tap StartClicked");
		Run(then);
	}

	/// <summary>
	/// Hides the base Run within this class so that any argument may hold several commands;
	/// GameTest's own helpers such as Restart still call the base version, which does not split.
	/// </summary>
	new void Run(params string[] commands)
	{
		foreach (string command in commands)
			base.Run(command.Split('|'));
	}

	static string Value(string name)
	{
		// Takes the text after the first '/name: ' in the dump, up to the end of the line; a label
		// that is not on screen yields an empty string.
		return Regex.Match(Scene.Show(), "/" + name + ": (.*)").Groups[1].Value.Trim();
	}

	static int Number(string name)
	{
		// Drops every non-digit, so "1,234m" reads as 1234; a label with no digits makes int.Parse
		// throw.
		return int.Parse(Regex.Replace(Value(name), "[^0-9]", ""));
	}

	[Fact]
	public void DeathsAtTheObstacleAndTheTurnEndInTheRestartScreenAndTheStats()
	{
		// With no input, 120 frames end the first run at the first obstacle, between 20 and 24 m
		// in, where score must equal distance.
		Play("frames 120");
		Assert.Equal(MenuStates.RestartMenu, MenuState);
		Assert.Equal("showingMainMenu", GameManager.Instance.currentState.Name);
		Assert.Equal("Did not jump over an obstacle", Value("DeathDetail"));
		int distance1 = Number("RunDistance"), score1 = Number("RunScore");
		Assert.InRange(distance1, 20, 24);
		Assert.Equal(distance1, score1);
		Assert.Equal("1", Value("RunCoins"));

		RunAgain(JumpAndSlide, "frames 240");
		Assert.Equal(MenuStates.RestartMenu, MenuState);
		Assert.Equal("Fell off the path", Value("DeathDetail"));
		int distance = Number("RunDistance"), score = Number("RunScore");
		Assert.True(distance > 85);

		// The stats screen must combine both runs: best score and longest run come from the second
		// run, the totals are the sums, and most coins is still the first run's 1.
		Run("tap MainMenuClicked", "frames 20", "tap StatsClicked", "frames 40");
		// The high-score label carries thousands separators, which are stripped before comparing.
		Assert.Equal(score + "", Value("HighestScore").Replace(",", ""));
		Assert.Equal(distance + "m", Value("LongestRun"));
		Assert.Equal("1", Value("MostCoins"));
		Assert.Equal("2", Value("TotalGames"));
		Assert.Equal(distance1 + distance + "m", Value("TotalDistance"));
		Assert.Equal((score1 + score).ToString(), Value("TotalScore"));
	}

	[Fact]
	public void ObstacleDeathsPlayTheirStateThenCountOnce()
	{
		// A jump 54 frames in lands on the obstacle. The player's death state plays out while the
		// HUD is still shown, and the restart screen follows 80 frames later.
		Play("frames 54", "swipe up", "frames 10");
		Assert.Equal("BadJumpToDeath", GameManager.Instance.Player.currentState.Name);
		Assert.Equal(MenuStates.HUD, MenuState);
		Run("frames 80");
		Assert.Equal("Jumped into an obstacle", Value("DeathDetail"));

		// A jump at 45 clears the first obstacle, but with no slide the second one kills.
		// DeathCounter at 2 shows that each death is counted once, not once per frame of its
		// state.
		RunAgain("frames 45", "swipe up", "frames 40");
		Assert.Equal("NoSlideToDeath", GameManager.Instance.Player.currentState.Name);
		Run("frames 60");
		Assert.Equal(MenuStates.RestartMenu, MenuState);
		Assert.Equal("Did not slide under an obstacle", Value("DeathDetail"));
		Assert.Equal(2, DataManager.Instance.DeathCounter);
	}

	[Fact]
	public void ADeadDropFallsIntoTheGapUnlessInvisible()
	{
		Play();
		// Only this trigger is switched to a dead drop, so the same death at the turn now reports
		// a fall into the gap.
		GameObject.Find("FallAtTurn").GetComponent<DeathTrigger>().deadDrop = true;
		Run(JumpAndSlide, "frames 240");
		Assert.Equal("Fell into a gap", Value("DeathDetail"));
		Assert.Equal(1, DataManager.Instance.DeathCounter);

		RunAgain();
		// With invisibility picked directly, the run passes the same spot and keeps running for
		// 300 frames, and the death counter stays at the first run's 1.
		PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.Invisibility, 10);
		Run("frames 300");
		Assert.Equal(MenuStates.HUD, MenuState);
		Assert.Equal("Running", GameManager.Instance.Player.currentState.Name);
		Assert.True(GameManager.Instance.PlayerController.DistanceTravelled > 110);
		Assert.Equal(1, DataManager.Instance.DeathCounter);
	}

	[Fact]
	public void TheThirdDeathOffersToContinueForCoins()
	{
		// The first two deaths lead to the restart screen and the third offers a continue at 500
		// coins.
		Play("frames 120");
		RunAgain("frames 120");
		Assert.Equal(MenuStates.RestartMenu, MenuState);
		RunAgain("frames 120");
		Assert.Equal(MenuStates.ContinueMenu, MenuState);
		Assert.Equal("500", Value("Price"));

		// Fresh prefs hold no coins, so Continue first brings the not-enough-coins message. With
		// billing answering paid, Yes leads to the coin shop, where package 1 lifts the balance
		// above 5000.
		Run("tap ContinueClicked", "frames 5");
		Assert.Contains("You don't have enough coins", Value("Message"));
		Billing.AnswerPaidForTests(true);
		Run("tap YesClicked", "frames 40", "tap CoinsPackage1Clicked", "tap BackBtnClicked", "frames 40");
		Assert.Equal(MenuStates.ContinueMenu, MenuState);
		int coins = DataManager.Instance.GetTotalCoins();
		Assert.True(coins > 5000);
		// Continuing charges exactly 500 and resumes the same run, so the distance is already past
		// 30.
		Run("tap ContinueClicked", "frames 60");
		Assert.Equal(MenuStates.HUD, MenuState);
		Assert.Equal(coins - 500, DataManager.Instance.GetTotalCoins());
		Assert.Equal("Running", GameManager.Instance.Player.currentState.Name);
		Assert.True(GameManager.Instance.PlayerController.DistanceTravelled > 30);

		// The next death in that run asks 1,000. Giving up then shows the restart screen with the
		// run's full distance, and eight store items are affordable with the coins left.
		Run("frames 200");
		Assert.Equal(MenuStates.ContinueMenu, MenuState);
		Assert.Equal("1,000", Value("Price"));
		Run("tap GiveUpClicked");
		Assert.Equal(MenuStates.RestartMenu, MenuState);
		Assert.True(Number("RunDistance") > 85);
		Assert.Equal("8", Value("CanPurchaseLabel"));
		// Back from the boost screen returns to the last death's restart screen. After giving up,
		// the next third death asks 500 again.
		Run("tap RunAgainClicked", "frames 30", "tap BackBtnClicked", "frames 30");
		Assert.Equal("Fell off the path", Value("DeathDetail"));
		RunAgain("frames 120");
		Assert.Equal("500", Value("Price"));
	}

	[Fact]
	public void TheRestartScreensButtons()
	{
		Play("frames 160");
		string screen = Show();
		// Each caption must appear as a whole line, hence the newline after the name; the
		// can-purchase badge must be absent.
		foreach (string button in new[] { "MainMenu", "RunAgain", "GameCenter", "Store", "Tweet", "FreeGames", "Ninjacelerate" })
			Assert.Contains("Btn/Caption: " + button + "\n", screen);
		Assert.DoesNotContain("CanPurchase", screen);

		int score = Number("RunScore");
		Run("tap TweetClicked");
		// The shared link must end with the URL-encoded message and this run's score.
		Assert.EndsWith("I%20just%20scored%20" + score + "%21", Application.lastOpenedURL);
		int reported = Social.reportedScores.Count;
		// When not signed in, the GameCenter button reports nothing; when signed in for one tap,
		// it adds exactly this run's score.
		Run("tap GameCenterClicked");
		Assert.Equal(reported, Social.reportedScores.Count);
		Social.SignInForTests(true);
		Run("tap GameCenterClicked");
		Social.SignInForTests(false);
		Assert.Equal(score, Social.reportedScores[reported]);
		Run("tap NinjacelerateClicked");
		Assert.False(DataManager.Instance.isNinjacelerateDone);

		Run("tap StoreClicked", "frames 40");
		Assert.Equal(MenuStates.StoreMenu, MenuState);
		Run("tap BackBtnClicked", "frames 40");
		Assert.Equal(MenuStates.RestartMenu, MenuState);
		Run("tap RunAgainClicked", "frames 30");
		Assert.Equal(MenuStates.PreGameBoostMenu, MenuState);
		Run("tap StartClicked", "frames 10");
		Assert.Equal(MenuStates.HUD, MenuState);
		Assert.Equal("playingGame", GameManager.Instance.currentState.Name);
		// Run Again through the boost screen starts a new run from the beginning, less than 5 m
		// in.
		Assert.True(GameManager.Instance.PlayerController.DistanceTravelled < 5);
		Run("frames 120", "tap MainMenuClicked");
		Assert.Equal(MenuStates.MainMenu, MenuState);
	}

	[Fact]
	public void TheRunsCoinsGoIntoBuckets()
	{
		// The bucket bounds are private fields of RestartMenuScript, read by reflection under
		// their names as spelled there.
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
		foreach (int[] c in new[] { new[] { 100, 0, 100 }, new[] { 101, 101, 200 } })
		{
			// Each row holds coins collected, then the bucket's minimum and maximum: 100 falls in
			// 0 to 100, and 101 in 101 to 200. The counter is set one below the target because the
			// run picks up one coin before dying at 120 frames.
			if (c[0] == 100)
				Play();
			else
				RunAgain();
			GameManager.Instance.coinsCollected = c[0] - 1;
			Run("frames 120");
			Assert.Equal(c[0].ToString(), Value("RunCoins"));
			object menu = Object.FindObjectOfType(typeof(RestartMenuScript));
			Assert.Equal(c[1], typeof(RestartMenuScript).GetField("coinAnalyicsMinValue", flags).GetValue(menu));
			Assert.Equal(c[2], typeof(RestartMenuScript).GetField("coinAnalyicsMaxValue", flags).GetValue(menu));
		}
	}

	[Fact]
	public void TheDeathAdFollowsANewHighScoreOncePerStartAndAlternates()
	{
		// The first run sets a new high score and stores a nonzero death-ad number. The second run
		// beats it again in the same start but must leave the number unchanged.
		Play("frames 160");
		int first = PlayerPrefs.GetInt("DeathAdToShow", 0);
		Assert.NotEqual(0, first);
		RunAgain("frames 45", "swipe up", "frames 140");
		Assert.True(GameManager.Instance.HighScoreWasAchived);
		Assert.Equal(first, PlayerPrefs.GetInt("DeathAdToShow", 0));

		// After a restart, the next high score switches the stored ad; with values 1 and 2, 3 -
		// first gives the other one, for example 2 when first was 1.
		Restart();
		Play("frames 160");
		Assert.False(GameManager.Instance.HighScoreWasAchived);
		Assert.Equal(first, PlayerPrefs.GetInt("DeathAdToShow", 0));
		RunAgain(JumpAndSlide, "frames 240");
		Assert.True(GameManager.Instance.HighScoreWasAchived);
		Assert.Equal(3 - first, PlayerPrefs.GetInt("DeathAdToShow", 0));
	}

	[Fact]
	public void ARunPast1000mEarnsItsObjectiveAndTrippingTwiceKills()
	{
		// The jump, slide and right swipe take the run past the turn, and 2500 more frames carry
		// it beyond 1000 m; two left swipes 20 frames apart then trip the runner twice.
		Play(JumpAndSlide, "frames 100", "swipe right", "frames 2500");
		Assert.True(GameManager.Instance.PlayerController.DistanceTravelled > 1000);
		Run("swipe left", "frames 20", "swipe left", "frames 20");
		Assert.Equal("TrippingToDeath", GameManager.Instance.Player.currentState.Name);
		Run("frames 100");
		// The completed screen for the 1000 m objective comes before the restart screen. The death
		// still records its detail, and the multiplier reads 2x.
		Assert.Equal(MenuStates.ObjectivesCompletedMenu, MenuState);
		Assert.Contains("Description: Run 1,000m in one run", Show());
		Run("tap NextBtnClicked", "frames 40");
		Assert.Equal(MenuStates.RestartMenu, MenuState);
		Assert.Equal("Tripped and got caught", Value("DeathDetail"));
		Assert.Equal("2x", Value("Multiplier"));
		// The count of earned objectives is read from prefs after a restart, which shows that
		// earning it was also saved.
		Restart();
		Assert.Equal(1, PlayerPrefs.GetInt("NumberOfAchievements"));
	}
}
