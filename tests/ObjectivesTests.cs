/*
 * Checks the 42 objectives: how the objectives screen lists them, how the debug buttons earn them
 * in order, how EndGame earns them from a run's numbers, and how each earned one raises the score
 * multiplier. EndRun skips real play by writing distance and coins into the game and calling
 * EndGame directly, so thresholds can be hit exactly. Earned flags and the multiplier are checked
 * again after Restart to show they reach PlayerPrefs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ObjectivesTests : GameTest
{
	const string Help = "Complete these objectives to permanently increase your multiplier";

	static int Count(string screen, string pattern)
	{
		// The pattern is used as a regex, so \d and similar symbols work, unlike the escaped Count
		// in AdsTests.
		return Regex.Matches(screen, pattern).Count;
	}

	static Achievement[] All
	{
		get { return AchievementManager.Instance.Achievements; }
	}

	// EndGame as a run's end calls it, on the run's distance and coins.
	static void EndRun(int distance, int coins = 0)
	{
		GameManager.Instance.PlayerController.DistanceTravelled = distance;
		GameManager.Instance.coinsCollected = coins;
		GameManager.Instance.EndGame();
	}

	[Fact]
	public void ObjectivesScreenListsEachObjectiveOnceAndHelpsOnTheFirstOpeningOnly()
	{
		Run("tap ObjectivesClicked", "frames 40");
		string screen = Show();
		Assert.Equal(MenuStates.ObjectivesMenu, MenuState);
		// Forty-two rows numbered 00 to 41. The help text shows only on the first opening, so
		// after Ok and a reopen it stays gone.
		Assert.Equal(42, Count(screen, @"Grid/Objective\d\d/Description: "));
		Assert.Contains("Objective00/Description: Break 10 vases in one run", screen);
		Assert.Contains("Objective41/Description: Run 5,000m", screen);
		Assert.Contains(Help, screen);
		Run("tap OkClicked", "frames 20");
		Assert.DoesNotContain(Help, Show());
		Run("tap BackBtnClicked", "frames 40", "tap ObjectivesClicked", "frames 40");
		Assert.Equal(MenuStates.ObjectivesMenu, MenuState);
		Assert.DoesNotContain(Help, Show());
	}

	[Fact]
	public void DebugButtonsEarnInOrderRaiseTheMultiplierAndAreKeptAcrossStarts()
	{
		// Reset first so that earning starts from objective 0; two Obj Complete presses earn 0 and
		// 1 and move the index to 2.
		Run("tap ObjectivesClicked", "frames 40", "tap OkClicked", "frames 20", "gui ResetObjectives",
			"gui Obj Complete", "gui Obj Complete", "frames 2");
		string screen = Show();
		Assert.Equal(2, Count(screen, "EarnedMarker: Completed"));
		Assert.Contains("Objective00/EarnedMarker", screen);
		Assert.Contains("Objective01/EarnedMarker", screen);
		Assert.Contains("index Counter : 2", screen);

		// Skip passes one by; Uncomplete steps back and unearns.
		Run("gui SkipObjective", "gui Obj Complete", "gui Obj Uncomplete", "frames 2");
		// Index 2 was skipped and never earned, and the earn of 3 was undone by Uncomplete, which
		// leaves the index at 3.
		Assert.False(All[2].Earned);
		Assert.False(All[3].Earned);
		Assert.Contains("index Counter : 3", Show());

		Run("tap BackBtnClicked", "frames 40", "tap StatsClicked", "frames 40");
		// The multiplier is 1 plus one per earned objective, so two earned give 3x.
		Assert.Contains("Multiplier : 3x", Show());

		Restart();
		Run("tap StatsClicked", "frames 40");
		Assert.Contains("Multiplier : 3x", Show());
		Run("tap BackBtnClicked", "frames 40", "tap ObjectivesClicked", "frames 40");
		Assert.Equal(2, Count(Show(), "EarnedMarker: Completed"));

		Run("gui ResetObjectives", "frames 2");
		Assert.Equal(0, Count(Show(), "EarnedMarker"));
		Run("tap BackBtnClicked", "frames 40", "tap StatsClicked", "frames 40");
		Assert.Contains("Multiplier : 1x", Show());
	}

	[Fact]
	public void RunThatEarnsShowsTheCompletedScreenAndNextGoesToTheRestartScreen()
	{
		// 1000 m earns the run-1000 objective, so the completed screen lists that one alone, with
		// the next objective and a multiplier of 2.
		EndRun(1000);
		Run("frames 40");
		string screen = Show();
		Assert.Equal(MenuStates.ObjectivesCompletedMenu, MenuState);
		Assert.Equal(1, Count(screen, @"ObjectivesCompletedMenu/Scroll/Grid/Objective\d\d/Description"));
		Assert.Contains("Objective00/Description: Run 1,000m in one run", screen);
		Assert.Contains("NextObjectiveDetail: Break 10 vases in one run", screen);
		Assert.Contains("ObjectivesCompletedMenu/Multiplier: 2", screen);
		Run("tap NextBtnClicked", "frames 40");
		Assert.Equal(MenuStates.RestartMenu, MenuState);

		// A later run with more new objectives shows every one of them (rows hidden before come back).
		AchievementManager.Instance.ClearRecentAchievments();
		EndRun(2000, 250);
		Run("frames 40");
		screen = Show();
		Assert.Equal(MenuStates.ObjectivesCompletedMenu, MenuState);
		Assert.Contains("Objective00/Description: Collect 250 coins in one run", screen);
		Assert.Contains("Objective01/Description: Run 2,000m in one run", screen);
		Assert.Contains("ObjectivesCompletedMenu/Multiplier: 4", screen);

		// Earned by a run, they reach disk when the manager goes at quit.
		Restart();
		// The three objectives earned across the two runs sit at indices 2, 3 and 6 of the list.
		Assert.Equal(new[] { 2, 3, 6 }, Enumerable.Range(0, 42).Where(i => All[i].Earned));

		// A run that earns nothing ends on the restart screen.
		EndRun(10);
		Run("frames 40");
		Assert.Equal(MenuStates.RestartMenu, MenuState);
	}

	[Fact]
	public void UpdateAchievementsEarnsAtEachThreshold()
	{
		AchievementsProgressData counters = GameManager.Instance.DataForAchievementsProgress;
		counters.NumberOfVaseBreak = 9;
		counters.NumberOfTripsWithoutDying = 9;
		counters.NumberOfJumps = 99;
		// Every counter sits just under a threshold, so nothing is earned. Raising vases and trips
		// to 10 and the distance and coins past their first marks earns exactly the first five.
		EndRun(999, 249);
		Assert.DoesNotContain(All, a => a.Earned);

		counters.NumberOfVaseBreak = 10;
		counters.NumberOfTripsWithoutDying = 10;
		counters.NumberOfJumps = 149;
		EndRun(1999, 399);
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 42).Where(i => All[i].Earned));

		counters.NumberOfJumps = 150;
		EndRun(4999, 500);
		Assert.Equal(9, All.Count(a => a.Earned));

		EndRun(5000);
		Assert.All(All, a => Assert.True(a.Earned));
		// With all 42 earned, the multiplier is 43: one plus the count.
		Assert.Equal(43, GameManager.Instance.GetMutiplier());
	}

	[Fact]
	public void RunCountsJumpsAndScoresWithTheMultiplier()
	{
		Run("tap ObjectivesClicked", "frames 40", "tap OkClicked", "frames 20", "gui ResetObjectives",
			"gui Obj Complete", "gui Obj Complete", "tap BackBtnClicked", "frames 40");
		// Starting a run resets the jump counter from 7 to 0, and one swipe up counts one jump.
		GameManager.Instance.DataForAchievementsProgress.NumberOfJumps = 7;
		Run("tap PlayGameClicked", "frames 60");
		Assert.Equal(0, GameManager.Instance.DataForAchievementsProgress.NumberOfJumps);
		Run("swipe up", "frames 20");
		Assert.Equal(1, GameManager.Instance.DataForAchievementsProgress.NumberOfJumps);
		PlayerController runner = GameManager.Instance.PlayerController;
		Assert.True(runner.DistanceTravelled > 10);
		// Two objectives earned give a multiplier of 3, so the level score is three times the
		// distance, compared to one decimal place.
		Assert.Equal(3 * runner.DistanceTravelled, runner.LevelDistanceScore, 1);
	}

	[Fact]
	public void ProgressEarnsOnlyOnTheCallThatReaches100()
	{
		// Starting from -1, adding 60 gives 60, not 59. The next 60 caps at 100 and returns true
		// that once, and further progress returns false.
		Achievement a = new Achievement { currentProgress = -1 };
		Assert.False(a.AddProgress(60));
		Assert.Equal(60, a.currentProgress);
		Assert.True(a.AddProgress(60));
		Assert.True(a.Earned);
		Assert.Equal(100, a.currentProgress);
		Assert.False(a.AddProgress(100));

		Achievement b = new Achievement();
		// SetProgress returns true only on the call that first reaches 100.
		Assert.False(b.SetProgress(99));
		Assert.True(b.SetProgress(100));
		Assert.False(b.SetProgress(100));
	}
}
