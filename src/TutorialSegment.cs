/*
 * Tutorial track segment that, on a player entering its trigger, shows the HUD message, arrow or
 * phone graphic tied to its lessonType, and logs completion events for finished lessons.
 * OnTriggerEnter ignores colliders farther than 5 units away, runs the base segment logic, then
 * calls PlayAnimation once unless animation triggers are in use. PlayAnimation is public, so it
 * can also be invoked directly. The enteredOnce flag, exposed through EnterOnce, is what keeps the
 * effect to a single firing.
 */
using UnityEngine;
//Class that handles different lesson to be displayed Left/right/jump/etc
//it also has condition check for trigger animation if trigger needs to be activated
public class TutorialSegment : Segment 
{
    /// <summary>
    /// PlayAnimation has no case for FatVaseObstacle or SlimVaseObstacle, and BonusMeter and
    /// EndBonusMeterLesson break without action, so these types produce no HUD effect here.
    /// </summary>
    public enum LessonTypes
    {
        TurnLeft,
        TurnRight,
        Slide,
        Jump,
        Tilt,
        BonusMeter,
        StartTurnLesson,
        EndTurnLesson,
        StartSlideLesson,
        EndSlideLesson,
        StartJumpLesson,
        EndJumpLesson,
        StartTiltLesson,
        EndTiltLesson,
        StartBonusMeterLesson,
        EndBonusMeterLesson,
        StartWallRunLesson,
        LeftWallRun,
        RightWallRun,
        EndWallRunLesson,
        StartBreakableObstacleLesson,
        FatVaseObstacle,
        SlimVaseObstacle,
        EndBreakableObstacleLesson,
        FinalWords,
        TutorialEnd
    }

    public LessonTypes lessonType;
	/// <summary>
	/// Set only after a player entry without animation triggers; once true, every later trigger
	/// entry returns before the base logic runs.
	/// </summary>
	private bool enteredOnce;
	public bool usesAnimationTriggers;
		
	/// <summary>
	/// The setter lets other code re-arm or disarm the one-shot entry.
	/// </summary>
	public bool EnterOnce {
		get { return enteredOnce; }
		set { enteredOnce = value; }
	}
	
	protected override void Start()
	{
		base.Start();

	}

	protected override void Update()
	{
		base.Update ();
	}
	
	protected override void InPivotTrigger()
	{
		base.InPivotTrigger();
	}
	
	protected override void OnTriggerEnter(Collider other)
	{
        // Compares transform origins, not collider bounds: any collider whose object origin lies
        // more than 5 units from this segment's origin is ignored entirely.
        if (Vector3.Distance(other.transform.position, transform.position) > 5)
        {
            Debug.Log("Illegal Trigger Enter avoided!");
            return;
        }
        
		if(enteredOnce)
		{
			return;
		}
		
		// The base trigger runs for any nearby collider, not only the player, until the one-shot
		// flag is set.
		base.OnTriggerEnter (other);

		// With usesAnimationTriggers true, this path never plays the lesson or sets enteredOnce,
		// so the base logic runs on every nearby entry.
		if ( !usesAnimationTriggers && other.gameObject.tag == "Player") 
		{
			PlayAnimation();
			enteredOnce = true;
		}
	}
	
	public void PlayAnimation()
	{
		switch (lessonType)
		{
		// The turn arrows and the turn-lesson prompt depend on isTutorialOn; the other lesson
		// prompts are shown unconditionally.
		case TutorialSegment.LessonTypes.TurnLeft:
			if (DataManager.Instance.isTutorialOn)
				MenuManager.Instance.hudRef.ShowArrow(TutorialArrowsOptions.LeftArrow);
			break;
		case TutorialSegment.LessonTypes.TurnRight:
			if (DataManager.Instance.isTutorialOn)
				MenuManager.Instance.hudRef.ShowArrow(TutorialArrowsOptions.RightArrow);
			break;
		case TutorialSegment.LessonTypes.Slide:
			MenuManager.Instance.hudRef.ShowArrow(TutorialArrowsOptions.BackArrow);
			break;
		case TutorialSegment.LessonTypes.Jump:
			MenuManager.Instance.hudRef.ShowArrow(TutorialArrowsOptions.FrontArrow);
			break;
		case TutorialSegment.LessonTypes.StartTiltLesson:
			MenuManager.Instance.hudRef.ShowTutoiralMsg("Tilt phone to move\nside to side", 2.0f);
			MenuManager.Instance.hudRef.ShowTiledPhone();
			break;
		// Tilt and EndTiltLesson share the same praise message.
		case TutorialSegment.LessonTypes.Tilt:
		case TutorialSegment.LessonTypes.EndTiltLesson:
			MenuManager.Instance.hudRef.ShowTutorialFlyingMsg("Nice Job");
			break;
		case TutorialSegment.LessonTypes.BonusMeter:
			break;
		case TutorialSegment.LessonTypes.StartTurnLesson:
			if (DataManager.Instance.isTutorialOn)
				MenuManager.Instance.hudRef.ShowTutoiralMsg("Swipe\nLeft And Right\nTo Turn", 2.0f);
			break;
		case TutorialSegment.LessonTypes.EndTurnLesson:
			MenuManager.Instance.hudRef.ShowTutorialFlyingMsg("Nice Job");
			LogTutorialEvent("TutorialTurnsComplete");
			break;
		case TutorialSegment.LessonTypes.StartJumpLesson:
			MenuManager.Instance.hudRef.ShowTutoiralMsg("Swipe Up\nto Jump", 2.0f);
			break;
		case TutorialSegment.LessonTypes.EndJumpLesson:
			MenuManager.Instance.hudRef.ShowTutorialFlyingMsg("Nice Job");
			LogTutorialEvent("TutorialJumpComplete");
			break;
		case TutorialSegment.LessonTypes.StartSlideLesson:
			MenuManager.Instance.hudRef.ShowTutoiralMsg("Swipe Down\nto Slide", 2.0f);
			break;
		case TutorialSegment.LessonTypes.EndSlideLesson:
			MenuManager.Instance.hudRef.ShowTutorialFlyingMsg("Nice Job");
			LogTutorialEvent("TutorialSlideComplete");
			break;
		case TutorialSegment.LessonTypes.StartBonusMeterLesson:
			MenuManager.Instance.hudRef.ShowTutoiralMsg("Fill the bonus\nMeter to\nincrease your\nMultiplier", 2.0f);
			MenuManager.Instance.hudRef.ShowArrow(TutorialArrowsOptions.BonusMeterArrow);
			break;
		case TutorialSegment.LessonTypes.EndBonusMeterLesson:
			break;
		case TutorialSegment.LessonTypes.FinalWords:
			MenuManager.Instance.hudRef.ShowTutoiralMsg("Good Luck\nNow You are\nready To Play", 2.0f);
			LogTutorialEvent("TutorialComplete");
			break;
		// The final lesson hands completion to TutorialManager instead of showing a message.
		case TutorialSegment.LessonTypes.TutorialEnd:
			TutorialManager.Instance.TutorialCompleted();
			break;
		case TutorialSegment.LessonTypes.StartWallRunLesson:
			MenuManager.Instance.hudRef.ShowTutoiralMsg("Swipe Right \n to Climb Wall",2.0f);
			break;
		case TutorialSegment.LessonTypes.RightWallRun:
			MenuManager.Instance.hudRef.ShowArrow(TutorialArrowsOptions.RightArrow);
			break;
		case TutorialSegment.LessonTypes.LeftWallRun:
			MenuManager.Instance.hudRef.ShowArrow(TutorialArrowsOptions.LeftArrow);
			break;
		case TutorialSegment.LessonTypes.EndWallRunLesson:			
			MenuManager.Instance.hudRef.ShowTutorialFlyingMsg("Nice Job");
			LogTutorialEvent("TutorialWallRunComplete");
			break;
		case TutorialSegment.LessonTypes.StartBreakableObstacleLesson:
			MenuManager.Instance.hudRef.ShowTutoiralMsg("Tap Anywhere\nto Throw\n coins", 2.0f);
			break;
		case TutorialSegment.LessonTypes.EndBreakableObstacleLesson:
			// The end of the breakable-obstacle lesson also re-activates the skip-tutorial button
			// along with its praise.
			MenuManager.Instance.hudRef.SkipTutorialBtn.SetActiveRecursively(true);
			MenuManager.Instance.hudRef.ShowTutorialFlyingMsg("Nice Job");
			LogTutorialEvent("TutorialBreakableObstacleComplete");
			break;
		default:
            break;
		}
	}
	
	//Sends the lesson completion event to analytics, marked when the tutorial was reactivated
	private void LogTutorialEvent(string eventName)
	{
		// Example: "TutorialJumpComplete" is sent as "TutorialJumpComplete_reactivated" when the
		// tutorial was reactivated.
		string suffix = MenuManager.Instance.TutorialReactivated ? "_reactivated" : string.Empty;
		PluginsManager.Flurry_LogEvent(eventName + suffix);
		// The debug line mirrors the sent event name, suffix included.
		Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:" + eventName + suffix);
	}

}
