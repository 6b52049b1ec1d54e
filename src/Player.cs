using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The runner's action side, on the same object as PlayerController: runs the named states that
/// PlayerController compares (running, jumping, sliding, the wall run, falling and the deaths),
/// plays out the input queued in the air, lowers the box while sliding, ends a death in the
/// death menus and puts the runner back on a revive.
/// </summary>
public class Player : StateImplementor
{
    public enum DeathType
    {
        FallDeath,
        FallInGap,
        HitObstacleDeath,
        FallAtTurn
    }

    public enum QueuedInputType
    {
        None,
        Jump,
        Slide
    }

    public Transform[] Characters;
    public float RunAnimationSpeed = 1f;
    public float JumpAnimationSpeed = 1f;
    public bool jumpQueued;
    public QueuedInputType queuedInput = QueuedInputType.None;

    public float slideTime = 0.8f;
    public float deathAnimationTime = 1f;
    public float wallEnterTime = 0.25f;
    public float wallExitTime = 0.25f;
    public float shurikanDisabledTime = 0.5f;

    // A landing counts only after this long in the air, so the frame of the take-off is not one.
    private const float minAirTime = 0.1f;

    private Dictionary<string, State> states;
    private float stateTime;
    private PlayerController controller;
    private CharacterController characterController;
    private float normalHeight;
    private Vector3 normalCenter;
    private bool slideBoxOn;
    private bool gravityOff;
    private Vector3 wallStart;
    private Vector3 wallEnd;
    private Vector3 wallOffset;
    private bool canThrowShurikan = true;

    private void SetUp()
    {
        if (states != null)
            return;

        controller = GetComponent<PlayerController>();
        characterController = GetComponent<CharacterController>();
        normalHeight = characterController.height;
        normalCenter = characterController.center;

        states = new Dictionary<string, State>();
        AddState("Idle", null);
        AddState("Running", UpdateRunning);
        AddState("Jumping", UpdateJumping);
        AddState("Sliding", UpdateSliding);
        AddState("Falling", null);
        AddState("StartingRunOnWall", UpdateStartingRunOnWall);
        AddState("RunningOnWall", UpdateRunningOnWall);
        AddState("EndingRunOnWall", UpdateEndingRunOnWall);
        AddState("TrippingToDeath", null);
        AddState("NoJumpToDeath", null);
        AddState("NoSlideToDeath", null);
        AddState("BadJumpToDeath", null);
    }

    private void AddState(string name, State.StateUpdate update)
    {
        State state = new State(name);
        state.OnStateBegin = delegate { };
        state.OnStateEnded = delegate(State next) { return true; };
        state.Update = update != null ? update : delegate { };
        states[name] = state;
    }

    private void SetState(string name)
    {
        stateTime = 0;
        UpdateState(states[name]);
    }

    private bool IsIn(params string[] names)
    {
        if (currentState == null)
            return false;
        return Array.IndexOf(names, currentState.Name) >= 0;
    }

    /// <summary>
    /// Advances the time spent in the current state; a paused game stops it.
    /// </summary>
    private bool Tick()
    {
        if (GameManager.Instance.IsPaused())
            return false;
        stateTime += Time.deltaTime;
        return true;
    }

    /// <summary>
    /// A new run: running, the selected character shown, nothing queued.
    /// </summary>
    public void Init()
    {
        ClearRunState();
        SetState("Running");
        ShowCharacter(true);
        ShowShadow();
        // The start is the centre line until the first segment tells its own, so the first step
        // does not steer toward the last run's segment.
        SendMessage("UpdateSegmentInfo", transform.position, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// PlayerController moves the runner off the ground right after this; the jump lasts until it
    /// is grounded again. The argument is always false from PlayerController.
    /// </summary>
    public void Jump(bool queuedJump)
    {
        SetUp();
        SetSlideBox(false);
        SetState("Jumping");
        GameManager.Instance.DataForAchievementsProgress.NumberOfJumps++;
    }

    /// <summary>
    /// Slides at once when running on the ground (again from the start when already sliding); in
    /// the air or on a wall the slide waits in queuedInput, which PlayerController sets.
    /// </summary>
    public void Slide()
    {
        SetUp();
        if (IsIn("Running", "Sliding") && characterController.isGrounded)
        {
            SetSlideBox(true);
            SetState("Sliding");
        }
    }

    /// <summary>
    /// A stumble: the run goes on, unless it is the second trip in a short time (TripHandlerScript).
    /// </summary>
    public void Trip()
    {
        SetUp();
        if (TripHandlerScript.Instance != null && TripHandlerScript.Instance.AddTrip())
            return;

        GameManager.Instance.DataForAchievementsProgress.NumberOfTripsWithoutDying++;
        if (MenuManager.Instance.hudRef != null)
            MenuManager.Instance.hudRef.ShowDust(DustCategories.OnTrip);
    }

    /// <summary>
    /// Climbs onto the wall, runs along it from start to end and comes back down to the height
    /// and side it started from.
    /// </summary>
    public void StartRunOnWall(Vector3 start, Vector3 end)
    {
        SetUp();
        if (!IsIn("Running", "Sliding", "Jumping"))
            return;

        SetSlideBox(false);
        wallStart = start;
        wallEnd = end;
        wallOffset = transform.position - WallPoint(transform.position);
        SetGravity(false);
        SetState("StartingRunOnWall");
    }

    public void Fall(bool deadDrop)
    {
        StartDeath("Falling", false, deadDrop ? "Fell into a gap" : "Fell off the path");
    }

    public void DieForNotJumping()
    {
        StartDeath("NoJumpToDeath", true, "Did not jump over an obstacle");
    }

    public void DieForBadJump()
    {
        StartDeath("BadJumpToDeath", true, "Jumped into an obstacle");
    }

    public void DieForNotSliding()
    {
        StartDeath("NoSlideToDeath", true, "Did not slide under an obstacle");
    }

    public void TripToDie()
    {
        StartDeath("TrippingToDeath", true, "Tripped and got caught");
    }

    /// <summary>
    /// What a new run and a revive both start from: no death pending, standing box, gravity on,
    /// nothing queued.
    /// </summary>
    private void ClearRunState()
    {
        SetUp();
        CancelInvoke("FinishDeath");
        SetSlideBox(false);
        SetGravity(true);
        queuedInput = QueuedInputType.None;
        jumpQueued = false;
    }

    /// <summary>
    /// Puts the revived runner at the position, running again with input on.
    /// </summary>
    public void Ressurect(Vector3 position)
    {
        ClearRunState();
        MoveTo(position);
        SetState("Running");
        ShowCharacter(true);
        ShowShadow();
        GameManager.Instance.enableDeathTrigger = false;
        GameManager.Instance.UnpauseGame();
        controller.enablePlayerInput = true;
    }

    public void AdjustJumpAnimationSpeed(float jumpHeight)
    {
        // A higher jump lasts longer (the time grows with the square root of the height).
        JumpAnimationSpeed = jumpHeight > 0 ? 1f / Mathf.Sqrt(jumpHeight) : 1f;
    }

    public void SetNormalSpeedTurboRun()
    {
        RunAnimationSpeed = 1f;
    }

    public void DisableShurikanThrowForSometime()
    {
        canThrowShurikan = false;
        CancelInvoke("EnableShurikanThrow");
        Invoke("EnableShurikanThrow", shurikanDisabledTime);
    }

    private void EnableShurikanThrow()
    {
        canThrowShurikan = true;
    }

    /// <summary>
    /// The death state plays for deathAnimationTime, then FinishDeath ends the run. The obstacle
    /// and trip deaths stop the runner (PlayerController keeps Speed as it is in those states).
    /// </summary>
    private void StartDeath(string stateName, bool stopRunner, string detail)
    {
        SetUp();
        DataManager.Instance.lastDeathDetail = detail;
        SetSlideBox(false);
        SetGravity(true);
        queuedInput = QueuedInputType.None;
        jumpQueued = false;
        SetState(stateName);
        if (stopRunner)
            controller.Speed = 0;
        CancelInvoke("FinishDeath");
        Invoke("FinishDeath", deathAnimationTime);
    }

    private void FinishDeath()
    {
        ShowCharacter(false);
        SetState("Idle");
        controller.Speed = 0;
        DataManager.Instance.DeathCounter++;
        if (DataManager.Instance.isTutorialOn)
            GameManager.Instance.EndGame();
        else
            MenuManager.Instance.AfterDeathMenuShowLogic();
    }

    private void UpdateRunning()
    {
        if (!Tick())
            return;
        RunQueuedInput();
    }

    private void UpdateJumping()
    {
        if (!Tick())
            return;
        if (stateTime > minAirTime && characterController.isGrounded)
        {
            SetState("Running");
            RunQueuedInput();
        }
    }

    private void UpdateSliding()
    {
        if (!Tick())
            return;
        if (stateTime >= slideTime)
        {
            SetSlideBox(false);
            SetState("Running");
            RunQueuedInput();
        }
    }

    private void UpdateStartingRunOnWall()
    {
        if (!Tick())
            return;
        float k = Mathf.Clamp(stateTime / wallEnterTime, 0, 1);
        MoveTo(WallPoint(transform.position) + wallOffset * (1 - k));
        if (k >= 1)
            SetState("RunningOnWall");
    }

    private void UpdateRunningOnWall()
    {
        if (!Tick())
            return;
        MoveTo(WallPoint(transform.position));
        if (WallProgress(transform.position) >= 1)
            SetState("EndingRunOnWall");
    }

    private void UpdateEndingRunOnWall()
    {
        if (!Tick())
            return;
        float k = Mathf.Clamp(stateTime / wallExitTime, 0, 1);
        MoveTo(WallPoint(transform.position) + wallOffset * k);
        if (k >= 1)
        {
            SetGravity(true);
            SetState("Running");
            RunQueuedInput();
        }
    }

    /// <summary>
    /// Once back on the ground, the input queued in the air goes through PlayerController as a
    /// swipe would.
    /// </summary>
    private void RunQueuedInput()
    {
        if (!characterController.isGrounded)
            return;

        if (queuedInput == QueuedInputType.Jump || jumpQueued)
        {
            queuedInput = QueuedInputType.None;
            jumpQueued = false;
            controller.HandleInput(FingerGestures.SwipeDirection.Up);
        }
        else if (queuedInput == QueuedInputType.Slide)
        {
            queuedInput = QueuedInputType.None;
            controller.HandleInput(FingerGestures.SwipeDirection.Down);
        }
    }

    /// <summary>
    /// How far along the wall (0 at its start, 1 at its end) a position is.
    /// </summary>
    private float WallProgress(Vector3 position)
    {
        float dx = wallEnd.x - wallStart.x;
        float dz = wallEnd.z - wallStart.z;
        float lengthSquared = dx * dx + dz * dz;
        if (lengthSquared < 0.0001f)
            return 1;
        return ((position.x - wallStart.x) * dx + (position.z - wallStart.z) * dz) / lengthSquared;
    }

    /// <summary>
    /// The point of the wall line level with the position (past the end it goes on straight).
    /// </summary>
    private Vector3 WallPoint(Vector3 position)
    {
        float t = WallProgress(position);
        return new Vector3(wallStart.x + (wallEnd.x - wallStart.x) * t,
                           Mathf.Lerp(wallStart.y, wallEnd.y, t),
                           wallStart.z + (wallEnd.z - wallStart.z) * t);
    }

    private void MoveTo(Vector3 position)
    {
        characterController.enabled = false;
        transform.position = position;
        characterController.enabled = true;
    }

    /// <summary>
    /// While sliding the box is half as high, with its bottom where it was.
    /// </summary>
    private void SetSlideBox(bool on)
    {
        if (on == slideBoxOn)
            return;
        slideBoxOn = on;
        if (on)
        {
            characterController.height = normalHeight * 0.5f;
            characterController.center = normalCenter - Vector3.up * (normalHeight * 0.25f);
        }
        else
        {
            characterController.height = normalHeight;
            characterController.center = normalCenter;
        }
    }

    private void SetGravity(bool on)
    {
        if (on == !gravityOff)
            return;
        gravityOff = !on;
        if (on)
            controller.EnableGravity();
        else
            controller.DisableGravity();
    }

    private void ShowCharacter(bool show)
    {
        if (Characters == null)
            return;
        int selected = GameManager.Instance.SelectedPlayerIndex;
        for (int i = 0; i < Characters.Length; i++)
        {
            if (Characters[i] != null)
                Characters[i].gameObject.SetActiveRecursively(show && i == selected);
        }
    }

    private void ShowShadow()
    {
        if (Shadow.Instance != null)
            Shadow.Instance.gameObject.SetActiveRecursively(true);
    }
}
