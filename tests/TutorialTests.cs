using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	static HUDMenuScript Hud
	{
		get { return MenuManager.Instance.hudRef; }
	}

	static Transform Runner
	{
		get { return PlayerController.instance.transform; }
	}

	/// <summary>
	/// Runs frame by frame while the HUD is open, until stop says so; swipes up once when the jump arrow shows
	/// (when jump is set). Returns each message and arrow the HUD showed, and "Skip" when its skip button showed.
	/// </summary>
	List<string> Play(bool jump, Func<bool> stop)
	{
		List<string> seen = new List<string>();
		string message = "", arrow = "";
		bool skip = false;
		for (int i = 0; i < 1000 && MenuState == MenuStates.HUD && !stop(); i++)
		{
			if (jump && arrow == "^")
			{
				Run("swipe up");
				jump = false;
			}
			else
			{
				Run("frames 1");
			}
			if (Hud.messageLabel.text != message && (message = Hud.messageLabel.text) != "")
				seen.Add(message);
			if (Hud.arrowLabel.text != arrow && (arrow = Hud.arrowLabel.text) != "")
				seen.Add(arrow);
			if (!skip && (skip = Hud.SkipTutorialBtn.activeInHierarchy))
				seen.Add("Skip");
		}
		return seen;
	}

	[Fact]
	public void FirstPlayGoesThroughTheLoadingScreenToTheTutorialRun()
	{
		Assert.True(DataManager.Instance.isTutorialOn);
		Run("tap PlayGameClicked");
		Assert.Contains("LoadingLabel: Loading...", Show());
		Assert.Equal(MenuStates.MainMenu, MenuState);

		Run("frames 60");
		string screen = Show();
		Assert.DoesNotContain("Loading...", screen);
		Assert.Equal(MenuStates.HUD, MenuState);
		Assert.Contains("game state: playingTutorial", screen);
		Assert.Equal(-50, Runner.position.x);
		// the enemy starts behind the runner
		Vector3 enemy = GameObject.Find("Enemy").transform.position;
		Assert.Equal(GameManager.Instance.tutorialStart.position + new Vector3(0, 0, -6), enemy);
	}

	[Fact]
	public void LessonsShowTheirPromptsInOrderAndTheLastEndsTheTutorial()
	{
		Run("tap PlayGameClicked", "frames 60");
		List<string> seen = Play(true, () => false);

		// no milestone ("250m") either: the run passes 250 m in the bonus-meter lessons
		Assert.Equal(new[] { "Swipe\nLeft And Right\nTo Turn", "<-", "->", "Nice Job", "Swipe Up\nto Jump", "^",
			"Nice Job", "Swipe Down\nto Slide", "v", "Nice Job", "Tilt phone to move\nside to side", "Nice Job",
			"Swipe Right \n to Climb Wall", "->", "Nice Job", "Tap Anywhere\nto Throw\n coins", "Nice Job", "Skip",
			"Fill the bonus\nMeter to\nincrease your\nMultiplier", "^ bonus meter",
			"Good Luck\nNow You are\nready To Play" }, seen);
		Assert.True(PlayerController.instance.DistanceTravelled > 250);
		Assert.Equal(MenuStates.MainMenu, MenuState);
		Assert.Equal("showingMainMenu", GameManager.Instance.currentState.Name);
		Assert.False(DataManager.Instance.isTutorialOn);

		Restart();
		Assert.False(DataManager.Instance.isTutorialOn);
		Run("tap PlayGameClicked");
		Assert.Equal(MenuStates.PreGameBoostMenu, MenuState);
	}

	[Fact]
	public void SkipAfterTheBreakableObstacleLessonEndsTheTutorial()
	{
		Run("tap PlayGameClicked", "frames 60");
		Play(true, () => Hud.SkipTutorialBtn.activeInHierarchy);
		Assert.Contains("SkipTutorialBtn/Caption: Skip", Show());

		Run("tap SkipTutorialClicked");
		Assert.Equal(MenuStates.MainMenu, MenuState);
		Assert.Equal("showingMainMenu", GameManager.Instance.currentState.Name);
		Assert.False(DataManager.Instance.isTutorialOn);
	}

	[Fact]
	public void ADeathInTheTutorialEndsItAtOnceAndTheNextPlayStartsItAgain()
	{
		// no swipe: the runner runs into the jump lesson's obstacle
		Run("tap PlayGameClicked", "frames 400");
		Assert.Equal(MenuStates.MainMenu, MenuState);
		Assert.Equal("showingMainMenu", GameManager.Instance.currentState.Name);
		Assert.True(DataManager.Instance.isTutorialOn);

		// the game scene is loaded now: straight to the run, whose lessons play again
		Run("tap PlayGameClicked");
		Assert.Equal(MenuStates.HUD, MenuState);
		Run("frames 40");
		Assert.Contains("Message: Swipe\\nLeft And Right\\nTo Turn", Show());
	}

	[Fact]
	public void TheOptionsSwitchTurnsTheTutorialOnAgainWithReactivatedEvents()
	{
		// a player who finished the tutorial before
		DataManager.Instance.isTutorialOn = false;
		Restart();
		Run("tap OptionsClicked", "frames 40");
		Assert.Contains("Tutorial: Off", Show());
		Run("tap TutorialClicked");
		Assert.Contains("Tutorial: On", Show());
		Run("tap BackBtnClicked", "frames 40");
		Assert.Equal(MenuStates.MainMenu, MenuState);

		string log = Log("tap PlayGameClicked", "frames 200");
		Assert.Equal("playingTutorial", GameManager.Instance.currentState.Name);
		Assert.Contains("Flurry: TutorialTurnsComplete_reactivated", log);
	}

	[Fact]
	public void ALessonPlaysOnceAndOnlyWhenEnteredNearItsOrigin()
	{
		// Lesson4 (EndTurnLesson, at z = 56) logs TutorialTurnsComplete when it plays
		BoxCollider box = GameObject.Find("Lesson4").GetComponent<BoxCollider>();
		box.center = new Vector3(0, 0, -4);
		string log = Log("tap PlayGameClicked", "frames 220");
		Assert.True(Runner.position.z > 62);
		Assert.Contains("Illegal Trigger Enter avoided!", log);
		Assert.DoesNotContain("Flurry: TutorialTurnsComplete", log);

		// the rejected entry did not use the lesson up
		box.center = Vector3.zero;
		Runner.position = new Vector3(-50, 1, 44);
		Assert.Contains("Flurry: TutorialTurnsComplete", Log("frames 50"));

		Runner.position = new Vector3(-50, 1, 44);
		log = Log("frames 50");
		Assert.True(Runner.position.z > 62);
		Assert.DoesNotContain("Flurry: TutorialTurnsComplete", log);
	}

	[Fact]
	public void VariableHeightSegmentsAreRaisedAndTheirFillGapsCloseTheSteps()
	{
		foreach (string name in new[] { "RaisedSeg1", "RaisedSeg2" })
		{
			Transform segment = GameObject.Find(name).transform;
			Assert.Equal(2, segment.Find("Platform").position.y);
			// from the ground up to 2, and from 2 back down: the filler spans 0..2
			Transform gap = segment.Find("FillGap");
			Assert.Equal(2, gap.localScale.y);
			Assert.Equal(1, gap.localPosition.y);
		}
		Assert.Contains("raised: RaisedSeg2 platform (-50.0, 2.0, 118.0)  fill gap (-50.0, 1.0, 124.0) height 2.0", Show());

		// the point ahead of an item is at the height variation of the moment
		VariableHeightSegment raised = GameObject.Find("RaisedSeg1").GetComponent<VariableHeightSegment>();
		InteractiveItem coin = GameObject.Find("Coin").GetComponent<InteractiveItem>();
		SegmentsGenerator.Instance.CurrentHeightVariation = 3;
		Assert.Equal(coin.transform.position + new Vector3(0, 3, 2), raised.GetPositionAhead(coin));
	}
}
