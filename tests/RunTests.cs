/*
 * Drives the running game through scripted commands (frame steps, taps, swipes, tilts) and checks
 * positions, player states, menus and power-ups against the track in the class comment.
 * ToBoostScreen, StartRun and PastTheTurn build on each other, so most tests start from the same
 * setup. The read-only properties read live singletons on every access, so values reflect the
 * current frame.
 */
using UnityEngine;
using Xunit;

// The scene's track: start at (10, 1, 2) along +z, a coin at z 10, a jump obstacle at 25, a slide
// obstacle at 36, a right wall run from 45, a right turn at 85 (then along +x). 0.4 m a frame.
public class RunTests : GameTest
{
	static PlayerController Runner { get { return GameManager.Instance.PlayerController; } }
	static Player Player { get { return GameManager.Instance.Player; } }
	static string State { get { return Player.currentState.Name; } }
	static Vector3 Pos { get { return Runner.transform.position; } }
	static HUDMenuScript Hud { get { return MenuManager.Instance.hudRef; } }

	// The tutorial is off, as after a user finished it; Play opens the boost screen.
	void ToBoostScreen(string preset = null)
	{
		DataManager.Instance.isTutorialOn = false;
		if (preset != null)
			Run("gui " + preset);
		// Forty frames give the boost screen time to open before a test taps on it.
		Run("tap PlayGameClicked", "frames 40");
	}

	void StartRun(string preset = null)
	{
		ToBoostScreen(preset);
		Run("tap StartClicked");
	}

	// Jumps the first obstacle, slides (queued in the air) under the second, turns right.
	void PastTheTurn()
	{
		StartRun();
		// At 0.4 m a frame the 40 frames reach z 18, ahead of the jump obstacle at 25. The down
		// swipe comes while still airborne, so it is queued. After 197 frames in all the runner is
		// near z 80, so the right swipe comes before the turn at 85.
		Run("frames 40", "swipe up", "frames 17", "swipe down", "frames 140", "swipe right", "frames 30");
	}

	[Fact]
	public void PlayOpensTheBoostScreenAndStartBeginsTheRun()
	{
		ToBoostScreen();
		Assert.Equal(MenuStates.PreGameBoostMenu, MenuState);
		Run("tap StartClicked");
		Assert.Equal(MenuStates.HUD, MenuState);
		Assert.Equal("playingGame", GameManager.Instance.currentState.Name);
		Assert.Equal("Running", State);
		Assert.True(Runner.enablePlayerInput);
		Run("frames 20");
		// Twenty frames at 0.4 m move the runner from z 2 to z 10, which the HUD shows as 8 m.
		Assert.Equal(10, Pos.z, 3);
		Assert.Contains("HUDMenu/Distance: 8m", Show());
	}

	[Fact]
	public void AnOwnedBoostStartsTheRunInTurbo()
	{
		// Passes a negative amount so the balance goes up by 1500 for the store purchase that
		// follows.
		DataManager.Instance.DecreaseCoins(-1500);
		Run("tap StoreClicked", "frames 40", "tap MegaBoostClicked", "tap BackBtnClicked", "frames 40");
		ToBoostScreen();
		Assert.Contains("NinjaSprintCount: 1", Show());
		// NinjaDash is owned zero times, so tapping it leaves the boost screen open.
		Run("tap NinjaDashClicked");
		Assert.Equal(MenuStates.PreGameBoostMenu, MenuState);
		Run("tap NinjaSprintClicked");
		Assert.Equal(MenuStates.HUD, MenuState);
		Assert.Equal(40, Runner.Speed);
		Assert.True(PowerUpsManager.Instance.IsBoostActivated);
		Assert.True(Hud.megaBoostSprite.activeSelf);
		Assert.False(Hud.boostSprite.activeSelf);
		Assert.Equal(0, DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaSprint).purchasedCount);
	}

	[Fact]
	public void SwipesJumpSlideAndRunOnTheWall()
	{
		StartRun();
		Run("frames 40", "swipe up");
		Assert.Equal("Jumping", State);
		// The coin at z 10 is passed by frame 40.
		Assert.Equal(1, GameManager.Instance.coinsCollected);
		Run("frames 30", "swipe down");
		Assert.Equal("Sliding", State);
		Assert.True(Runner.GetComponent<CharacterController>().height < 2);
		Run("frames 35", "swipe right", "frames 30");
		Assert.Equal("RunningOnWall", State);
		// A right wall run lifts the runner and shifts it right of the starting x of 10.
		Assert.True(Pos.x > 11 && Pos.y > 2);
		Run("frames 60");
		Assert.Equal("Running", State);
		Assert.True(Pos.z > 70);
	}

	[Fact]
	public void ASwipeTurnsAtThePivotAndNoSwipeFallsAtTheTurn()
	{
		PastTheTurn();
		// After the turn the runner faces +x and stays at z 85, the turn line.
		Assert.Equal(1, Runner.transform.forward.x, 3);
		Assert.Equal(85, Pos.z, 3);
		Assert.True(Pos.x > 15);
		Assert.Equal("Running", State);

		Run("tap PauseClicked", "tap RestartClicked");
		// The same inputs with 160 frames and no right swipe carry the runner past the turn still
		// facing +z.
		Run("frames 40", "swipe up", "frames 17", "swipe down", "frames 160");
		Assert.Equal("Falling", State);
		Assert.Equal(1, Runner.transform.forward.z, 3);
	}

	[Fact]
	public void TiltSteersAcrossTheLane()
	{
		PastTheTurn();
		Run("tilt 1", "frames 60");
		// From the lane centre at z 85, full tilt settles 0.825 m to one side (84.175).
		Assert.Equal(84.175f, Pos.z, 2);
		// Tilt is scaled by 5 and rounded to tenths: -0.1 steers half way to the other side.
		Run("tilt -0.1", "frames 60");
		// Tilt -0.1 gives 0.4125 m on the other side (85.4125), half of the full offset.
		Assert.Equal(85.4125f, Pos.z, 2);
	}

	[Fact]
	public void DistanceScoreWithTheMultiplierAndTheMilestone()
	{
		AchievementManager.Instance.Achievements[0].Earned = true;
		PastTheTurn();
		Run("frames 400");
		Assert.Equal(252.4f, Runner.DistanceTravelled, 1);
		// With achievement 0 earned, the score is expected at twice the distance.
		Assert.Equal(2 * 252.4f, Runner.LevelDistanceScore, 1);
		string screen = Show();
		Assert.Contains("HUDMenu/Message: 250m", screen);
		Assert.Contains("HUDMenu/Coins: 1", screen);
		Run("frames 100");
		Assert.DoesNotContain("250m", Show());
	}

	[Fact]
	public void PauseHoldsTheRunAndResumeGoesOn()
	{
		StartRun();
		Run("frames 20", "tap PauseClicked");
		Vector3 at = Pos;
		float distance = Runner.DistanceTravelled;
		Run("frames 100", "swipe up", "tilt 1");
		Assert.Equal(MenuStates.PauseMenu, MenuState);
		// While paused, neither the position, the distance nor the state responds to frames,
		// swipes or tilt.
		Assert.Equal(at, Pos);
		Assert.Equal(distance, Runner.DistanceTravelled);
		Assert.Equal("Running", State);
		// Tilt is reset first, so after resuming only forward motion changes the position.
		Run("tilt 0", "tap ResumeClicked", "frames 9");
		Assert.Equal(MenuStates.HUD, MenuState);
		Assert.False(GameManager.Instance.IsPaused());
		Assert.Equal(at.z + 4, Pos.z, 3);
		Assert.Equal(distance + 4, Runner.DistanceTravelled, 3);

		// Restart begins a new run without the power-ups of this one.
		PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.TurboRun, 10);
		Run("tap PauseClicked", "tap RestartClicked");
		Assert.False(PowerUpsManager.Instance.IsBoostActivated);
		Run("tap PauseClicked", "frames 30", "tap MainMenuClicked");
		Assert.Equal(MenuStates.MainMenu, MenuState);
		Assert.Equal("showingMainMenu", GameManager.Instance.currentState.Name);
	}

	[Fact]
	public void InputInTheAirIsQueuedAfterAThirdOfASecondAndPlaysOnLanding()
	{
		StartRun();
		Run("frames 40", "swipe up", "frames 5", "swipe down");
		// Five frames into the jump the down swipe is dropped. Seventeen frames in it is queued,
		// and each later swipe replaces the queued one.
		Assert.Equal(Player.QueuedInputType.None, Player.queuedInput);
		Run("frames 12", "swipe down");
		Assert.Equal(Player.QueuedInputType.Slide, Player.queuedInput);
		Run("swipe up");
		Assert.Equal(Player.QueuedInputType.Jump, Player.queuedInput);
		Run("swipe down");
		Assert.Equal(Player.QueuedInputType.Slide, Player.queuedInput);
		Assert.Equal("Jumping", State);
		Run("frames 10");
		Assert.Equal("Sliding", State);
		Assert.Equal(Player.QueuedInputType.None, Player.queuedInput);
	}

	[Fact]
	public void TripsWhereTheCategoryAllowsAndASecondTripIsADeath()
	{
		StartRun();
		Run("swipe left", "frames 10");
		// With the default preset, a left swipe on a straight neither moves nor trips the runner.
		Assert.Equal(10, Pos.x, 3);
		Run("tap PauseClicked", "tap MainMenuClicked", "frames 30");

		StartRun("All Obstacles");
		Run("frames 5", "swipe right", "frames 10");
		Assert.Equal(1, TripHandlerScript.Instance.TripCount);
		Assert.True(Hud.dustObject.activeSelf);
		// The turning segment's DisableTrippingTrigger: the right swipe there only turns.
		Run("frames 19", "swipe up", "frames 14", "swipe down", "frames 112", "swipe right", "frames 24");
		Assert.True(Pos.x > 15);
		Assert.Equal(1, TripHandlerScript.Instance.TripCount);
		Assert.Equal("Running", State);
		Run("swipe left", "frames 20");
		// A second trip in the same run ends in TrippingToDeath.
		Assert.Equal("TrippingToDeath", State);
	}

	[Fact]
	public void PowerUpTimersRunOnlyInPlay()
	{
		PastTheTurn();
		PowerUpsManager p = PowerUpsManager.Instance;
		p.PickedPowerUp(PowerUpTypes.TurboRun, 2);
		p.PickedPowerUp(PowerUpTypes.Invisibility, 3);
		Run("frames 1");
		Assert.Equal(40, Runner.Speed);
		Assert.True(Hud.boostSprite.activeSelf);
		// The 200 paused frames do not count down the power-up timers.
		Run("tap PauseClicked", "frames 200", "tap ResumeClicked");
		Assert.True(p.IsBoostActivated);
		Assert.Equal(40, Runner.Speed);
		Run("frames 30");
		// The warning, 1.5 s before the end, halves the turbo's wanted speed: the runner eases down.
		float easing = Runner.Speed;
		// The speed is expected between the base of 20 and the turbo speed of 40.
		Assert.InRange(easing, 21, 39);
		Run("frames 10");
		Assert.True(Runner.Speed < easing);
		Assert.True(p.IsBoostActivated);
		Run("frames 60");
		Assert.False(p.IsBoostActivated);
		Assert.False(Hud.boostSprite.activeSelf);
		Assert.Equal(20, Runner.Speed);
		Assert.True(p.IsInvisibilityActivated);
		Run("frames 50");
		Assert.False(p.IsInvisibilityActivated);
		p.PickedPowerUp(PowerUpTypes.Ressurection, 30);
		// Cancelling a picked power-up clears its active flag at once.
		p.CancelPickedPowerUp(PowerUpTypes.Ressurection);
		Assert.False(p.IsRessurectionActivated);
	}
}
