/*
 * Moves an endless-runner character along generated track segments: swipes, device tilt and
 * segment events set flags, and each physics step turns them into motion, scoring and camera
 * placement. HandleInput stores the chosen turn, trip side, queued wall run or queued jump/slide
 * in fields. FixedUpdate consumes those fields each step: it steers sideways toward a tilt-chosen
 * lane, applies gravity, eases speed toward its target, turns at an armed turn point and adds
 * distance and score. Start caches the components and then calls Init, which resets per-run state
 * and can be called again for a new run. Die decides from the object that killed the runner
 * whether to play a death animation, end the run or, with the resurrection power-up, schedule
 * RepositionPlayerForRessurection to respawn on the segment.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Last controller whose Start ran; assigned there, so it is unset before that.
    /// </summary>
    public static PlayerController instance;
    public Transform cameraTarget;
    public GameObject deathSmokePrefab;
    public bool enablePlayerInput;
    private float lerpVal;
    public float forceTiltFactor;
    /// <summary>
    /// Set once a trip has fired for the current sideways swipe, so Trip is called once; cleared
    /// when the runner settles back on the pushed lane target.
    /// </summary>
    private bool tripOnce = false;
    /// <summary>
    /// Opened by EnableRunOnWallInput; a sideways swipe toward the stored wall side starts or
    /// queues a wall run.
    /// </summary>
    private bool allowRunOnWallInput;
    private RunOnWallTrigger.WallSide wallSide;
    private GameObject deathObject;
    public float camPosAngle;
    public float camDist;
    /// <summary>
    /// When true, wantedSpeed grows by acceleration every physics step until it reaches MaxSpeed.
    /// </summary>
    public bool IncreaseSpeed;

    private Player player;

    /// <summary>
    /// Backing value for GravitySetting; EnableGravity copies it into gravity.
    /// </summary>
    private float gravitySettings=30f;
    /// <summary>
    /// Values below 10 are stored as 10, so re-enabled gravity is at least 10: setting 5 stores 10,
    /// setting 25 stores 25.
    /// </summary>
    public float GravitySetting
    {
        get { return gravitySettings; }
        set
        {
            if (value < 10)
                gravitySettings = 10;
            else
                gravitySettings = value;
        }
    }

    public bool IsPlayerInputEnabled
    {
        get { return enablePlayerInput; }
        set { enablePlayerInput = value; }
    }

    public bool IsTrippingEnable
    {
        get { return allowTrippingInput; }
    }

    public RunOnWallTrigger.WallSide WallSide
    {
        get { return wallSide; }
    }

    /// <summary>
    /// Distance scaled by the game manager's multiplier each step; Init sets it back to 0.
    /// </summary>
    public float LevelDistanceScore { get; private set; }


    /// <summary>
    /// Overwritten every physics step from speed or by a trip, so a value set in the inspector only
    /// matters until then.
    /// </summary>
    public float tiltDamping=3f;

    private CharacterController controller;
    private Vector3 wallStartPos;
    private Vector3 wallEndPos;

    private float currentTilt;
    private float lastTilt;

    /// <summary>
    /// Runner's coordinate along its running axis combined with the segment centre on the sideways
    /// axis; used as the pivot for the camera and as the respawn point after an enemy death.
    /// </summary>
    private Vector3 playerCenterPos;
    /// <summary>
    /// Set by AllowTurnInput from the segment type and cleared once a turn is taken, so turn swipes
    /// only count on turning segments.
    /// </summary>
    public bool allowTurnInput;

    /// <summary>
    /// Incremented each time AllowTurnInput runs.
    /// </summary>
    private int SegmentsCrossed=0;
    private float distanceTravelled;
    public Segment.TurnDirections TurningDirection
    {
        get { return turningDirection; }
        set { turningDirection = value; }
    }

    /// <summary>
    /// wantedSpeed saved when turbo starts, restored by DeactivateTurboSpeed and then set back to
    /// 0.
    /// </summary>
    private float speedAtTurbo;
    private float MaxSpeedTemp;
    
    private Segment.TurnDirections turningDirection = Segment.TurnDirections.None;

    private bool isPaused;

    private bool doReduceJumpSpeed;
    /// <summary>
    /// Object that receives a broadcast "Jump" message when a swipe up cannot start a normal jump;
    /// stays null until SetJumpEventHandler sets it.
    /// </summary>
    private GameObject jumpEventHandler;

    /// <summary>
    /// World point set by ArmTurn; FixedUpdate turns the runner once it passes this point along its
    /// running axis.
    /// </summary>
    private Vector3 turnCenter;
    private bool willTurn;

    private string debugMsg;
    /// <summary>
    /// A sideways swipe sets left or right when tripping is allowed; FixedUpdate then forces the
    /// tilt to -1.2 or 1.2, pushing the runner past the normal lane range until the trip resolves.
    /// </summary>
    private enum TripDirections { left, right, none };
    private TripDirections tripDirection = TripDirections.none;
    public bool allowTrippingInput = true;

    public Vector3 deviceTilt;
    /// <summary>
    /// Opened 0.3 seconds after a jump by the delayed AllowToQueueJump and closed on landing or
    /// once used, so jump and slide swipes can be queued only late in a jump.
    /// </summary>
    public bool canQueueInputOnJump;
    public float startSpeed = 20f;
    /// <summary>
    /// Target speed that Speed eases toward; SpeedMultiplier is applied on top in FixedUpdate.
    /// </summary>
    public float wantedSpeed=10f;
    /// <summary>
    /// Backing value for Speed; write it through the property so the run animation speed follows.
    /// </summary>
    private float speed = 10f;

    public float jumpSpeed = 8f;
    public float gravity = 30f;
    /// <summary>
    /// Amount added to wantedSpeed per physics step while IncreaseSpeed is set.
    /// </summary>
    public float acceleration = 0.5f;
    /// <summary>
    /// Easing rate of Speed toward its target: each step closes speedDamping * deltaTime of the
    /// gap.
    /// </summary>
    public float speedDamping = 2f;


    private float tiltSensitivity = 0.5f;
    public float Acceleration { get; set; }

    /// <summary>
    /// Above 16 the run animation speeds up by 0.025 per unit: Speed 36 gives 1 + 20 * 0.025 = 1.5.
    /// At 16 or below it is 1. The setter uses player, so it needs Start to have cached it.
    /// </summary>
    public float Speed
    {
        get
        {
            return speed;
        }
        set
        {
            speed = value;
            if (value > 16)
            {
                player.RunAnimationSpeed = 1 + Mathf.Abs(value - 16) * 0.025f;
            }
            else
            {
                player.RunAnimationSpeed = 1;
            }
        }
    }
    /// <summary>
    /// Centre of the current segment, set through UpdateSegmentInfo; only its sideways component is
    /// used, for lane steering and the fall-out check.
    /// </summary>
    private Vector3 currentSegmentCenter = Vector3.zero;

    /// <summary>
    /// Sideways offset per unit of tilt: tilt 1 puts the lane target 0.825 from the segment centre,
    /// and a trip's 1.2 puts it at 0.99.
    /// </summary>
    public float pathWidth = 0.825f;

    /// <summary>
    /// Velocity passed to controller.Move each step; its vertical part builds up from gravity while
    /// airborne and is reset to forward * speed on the ground.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;



    /// <summary>
    /// Non-zero once a turn side is chosen; ActivateTurn and Turn rotate the runner to face it and
    /// then clear it.
    /// </summary>
    private Vector3 turningVector = Vector3.zero;

    private Vector3 tiltVector = Vector3.zero;

    /// <summary>
    /// Set when the wall-run swipe comes while airborne; the first grounded physics step starts the
    /// wall run and clears it.
    /// </summary>
    private bool runOnWallQueued;

    /// <summary>
    /// Peak height targeted by a jump; CalculateJumpVerticalSpeed derives the launch speed from it.
    /// </summary>
    public float jumpHeight = 1f;


    public Vector3 PlayerCenterPos
    {
        get
        {
            return playerCenterPos;
        }
    }

    private Vector3 rigidbodyVelocity = Vector3.zero;
    private Vector3 rigidbodyAngularVelocity = Vector3.zero;
    /// <summary>
    /// Upper bound for wantedSpeed while IncreaseSpeed is set; ApplyPlayerSettings can change it.
    /// </summary>
    public float MaxSpeed = 10f;
    public Vector3 MoveDirection
    {
        get
        {
            return moveDirection;
        }
    }

    public float DistanceTravelled
    {
        get
        {
            return distanceTravelled;
        }
        set
        {
            distanceTravelled = value;
        }
    }
    /// <summary>
    /// Called by name through Invoke 0.3 seconds after a jump to open the jump-queue window.
    /// </summary>
    internal void AllowToQueueJump()
    {
        canQueueInputOnJump = true;
    }

    /// <summary>
    /// Caches the Player and CharacterController before Init, because Init and the Speed setter use
    /// them. A missing saved character defaults to index 0, and Character3 gets a 1.5 speed
    /// multiplier.
    /// </summary>
    void Start()
    {
        instance = this;
        
        if(!PlayerPrefs.HasKey("CurrentChar"))
        {
            PlayerPrefs.SetInt("CurrentChar" , 0);
        }

        if (PlayerPrefs.GetInt("CurrentChar") == (int)PlayerCharacters.Character3)
            SpeedMultiplier = 1.5f;

        player = GetComponent<Player>();

        MaxSpeedTemp = MaxSpeed;

        controller = GetComponent<CharacterController>();

        Init();
    }

    private bool canJump = true;
    /// <summary>
    /// Resets per-run state, faces the runner the way the segment generator faces and registers
    /// with the game manager.
    /// </summary>
    internal void Init()
    {
        GameManager.Instance.PlayerController = this;

        transform.forward = SegmentsGenerator.Instance.transform.forward;
        
        
        moveDirection = Vector3.zero;
        // Goes through the Speed setter, so the animation speed matches: startSpeed 20 gives 1 + 4
        // * 0.025 = 1.1.
        wantedSpeed = Speed = startSpeed;
        canQueueInputOnJump = false;
        runOnWallQueued = false;
        forceTiltFactor = 0;
        LevelDistanceScore = 0;
        nextMilestone = 250;

        allowTrippingInput = true;
        tripOnce = false;
        tripDirection = TripDirections.none;
        willTurn = false;

        if (player != null)
            player.Init();

        // Starts the camera target camDist straight behind the runner so the first camera update
        // does not sweep in.
        cameraTarget.transform.position = transform.position - transform.forward * camDist;
    }
    /// <summary>
    /// Ignored unless input is enabled, the game is not paused and the HUD menu is showing.
    /// Sideways swipes set a turn and then either a wall run or a trip, up jumps or queues a jump,
    /// down queues or clears a slide and always calls Slide.
    /// </summary>
    public void HandleInput ( FingerGestures.SwipeDirection direction )
    {
        Debug.Log("Handling Input for direction:" + direction + ":enablePlayerInput:" + enablePlayerInput + ":Paused:" + GameManager.Instance.IsPaused()+":Current:"+ MenuManager.Instance.currentMenuState);
        if (!enablePlayerInput || GameManager.Instance.IsPaused() || MenuManager.Instance.currentMenuState!=MenuStates.HUD)
            return;
        switch ( direction )
        {
            case FingerGestures.SwipeDirection.Left:
                // Records the turn side only; the rotation happens later in ActivateTurn or Turn.
                if ( allowTurnInput && !GameManager.Instance.RunInAutoMode )
                {
                    TurningDirection = Segment.TurnDirections.Left;
                    turningVector = -transform.right;                    
                }

                // On the left side a wall run is not started while a boost is active; once started
                // on the ground, wall input is closed.
                if ( allowRunOnWallInput && wallSide == RunOnWallTrigger.WallSide.LeftSide )
                {
                    if(!PowerUpsManager.Instance.IsBoostActivated)
                        if ( controller.isGrounded )
                        {
                            player.StartRunOnWall( wallStartPos, wallEndPos );
                            DisableRunOnWallInput();
                        }
                        else
                        {
                            // Airborne: FixedUpdate starts the wall run on the first grounded
                            // step.
                            runOnWallQueued = true;
                        }
                }
                else if (controller.isGrounded && !GameManager.Instance.RunInAutoMode && allowTrippingInput &&tripDirection==TripDirections.none&& SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled == true)
                {
                    // On the first trip of the run the HUD dust is turned off and the pause menu
                    // is blocked.
                    if (TripHandlerScript.Instance.TripCount == 1 && SegmentsGenerator.Instance.CurrentPlayerCategory != null && SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled == true)
                    {
                        MenuManager.Instance.hudRef.DisableDust();
                        DataManager.Instance.canShowPauseMenu = false;
                    }
                    // FixedUpdate reads this and drives the tilt to -1.2 until Trip fires and the
                    // runner settles.
                    tripDirection = TripDirections.left;
                }
                break;
            case FingerGestures.SwipeDirection.Right:
                if ( allowTurnInput &&!GameManager.Instance.RunInAutoMode)
                {
                    TurningDirection = Segment.TurnDirections.Right;
                    turningVector = transform.right;                    
                }
                if ( allowRunOnWallInput && wallSide == RunOnWallTrigger.WallSide.RightSide )
                {
                    if ( controller.isGrounded )
                    {
                        player.StartRunOnWall( wallStartPos, wallEndPos );
                    }
                    else
                    {
                        runOnWallQueued = true;
                    }
                }
                else if (controller.isGrounded && !GameManager.Instance.RunInAutoMode && allowTrippingInput && tripDirection == TripDirections.none && SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled == true)
                {
                    if (TripHandlerScript.Instance.TripCount == 1 && SegmentsGenerator.Instance.CurrentPlayerCategory != null && SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled == true)
                    {
                        MenuManager.Instance.hudRef.DisableDust();
                        DataManager.Instance.canShowPauseMenu = false;
                    }

                    tripDirection = TripDirections.right;
                }
                break;
            case FingerGestures.SwipeDirection.Up:
                if ( controller.isGrounded )
                {
                    canQueueInputOnJump = false;
                    if ( canJump )
                    {
                        // Plays the jump on the Player, then sets the launch velocity and moves
                        // once; the queue window timer is restarted so timers from earlier jumps
                        // do not stack.
                        player.Jump(false);

                        Jump();
                        CancelInvoke("AllowToQueueJump");
                        Invoke("AllowToQueueJump", 0.3f);
                    }
                    else if ( jumpEventHandler != null )
                    {
                        // Jumping is blocked by StopJumpInput, so the jump is handed to the
                        // registered handler instead.
                        jumpEventHandler.BroadcastMessage( "Jump" , SendMessageOptions.DontRequireReceiver );
                    }
                }
                else
                {
                    if ( jumpEventHandler != null )
                    {
                        jumpEventHandler.BroadcastMessage( "Jump" , SendMessageOptions.DontRequireReceiver );
                    }
                }
                // While airborne or in a wall-run state, a jump swipe is queued if the window is
                // open or a slide is already queued, replacing the slide.
                if ( !controller.isGrounded || player.currentState.Name == "RunningOnWall" || player.currentState.Name == "StartingRunOnWall" || player.currentState.Name == "EndingRunOnWall" )
                {
                    if ( canQueueInputOnJump || player.queuedInput == Player.QueuedInputType.Slide )
                    {
                        player.queuedInput = Player.QueuedInputType.Jump;
                        canQueueInputOnJump = false;
                    }
                }
                break;
            case FingerGestures.SwipeDirection.Down:
                // Same rule for a slide: it replaces a queued jump or uses the open window;
                // otherwise the queue is cleared. Slide is still called afterward in every case.
                if ( !controller.isGrounded || player.currentState.Name == "RunningOnWall" || player.currentState.Name == "StartingRunOnWall" || player.currentState.Name == "EndingRunOnWall" )
                {
                    if ( canQueueInputOnJump || player.queuedInput == Player.QueuedInputType.Jump )
                    {
                        player.queuedInput = Player.QueuedInputType.Slide;

                        canQueueInputOnJump = false;
                    }
                    else if ( controller.isGrounded || !canQueueInputOnJump )
                    {
                        player.queuedInput = Player.QueuedInputType.None;
                    }
                }
                else
                {
                    player.queuedInput = Player.QueuedInputType.None;
                }
                player.Slide();
                break;
        }
    }

    /// <summary>
    /// Restarts the same 0.3 second window as a swipe-up jump.
    /// </summary>
    internal void AllowToQueueJumpInput()
    {
        CancelInvoke( "AllowToQueueJump" );
        Invoke( "AllowToQueueJump" , 0.3f );
    }



    internal void ResetMoveDirection ()
    {
        moveDirection = Vector3.zero;
    }

    /// <summary>
    /// Replaces moveDirection with the launch velocity and moves once at once, so the controller
    /// leaves the ground before the next grounded check.
    /// </summary>
    public void Jump ()
    {
        CalculateJumpSpeed();
        controller.Move( moveDirection * Time.deltaTime );
    }

    private void SetJumpEventHandler ( GameObject jumpGO )
    {
        jumpEventHandler = jumpGO;
    }

    /// <summary>
    /// While false, a grounded swipe up goes to jumpEventHandler instead of jumping.
    /// </summary>
    internal void StopJumpInput ()
    {
        canJump = false;
    }

    internal void AllowJumpInput ()
    {
        canJump = true;
    }

    public void ResetTilt ()
    {
        tiltVector = Vector3.zero;
    }
    /// <summary>
    /// Launch speed from v = sqrt(2 g h): jumpHeight 1 and gravity 30 give sqrt(60), about 7.75.
    /// </summary>
    private float CalculateJumpVerticalSpeed ()
    {
        return Mathf.Sqrt( 2 * jumpHeight * gravity );
    }

    private int nextMilestone=250;
    /// <summary>
    /// Outside the tutorial, milestones come every 250 below 1000 and every 500 from 1000 on: 250,
    /// 500, 750, 1000, 1500, 2000. nextMilestone starts at 250 and is reset in Init.
    /// </summary>
    private void UpdateMilestone()
    {
        if (!DataManager.Instance.isTutorialOn)
        {
            if (DistanceTravelled > 1 && DistanceTravelled < 1000)
            {
                // A milestone is shown in the step that reaches or passes the next target, even when
                // one physics step covers more than a metre at high speed.
                if ((int)DistanceTravelled >= nextMilestone)
                {
                    // The message shows the whole-metre distance reached, which can be a little
                    // past the milestone itself.
                    MenuManager.Instance.hudRef.ShowAchievmentMsg(((int)DistanceTravelled) + "m");
                    nextMilestone += 250;
                }
            }
            else if (DistanceTravelled >= 1000)
            {
                if ((int)DistanceTravelled >= nextMilestone)
                {
                    MenuManager.Instance.hudRef.ShowAchievmentMsg(((int)DistanceTravelled) + "m");
                    nextMilestone += 500;
                }
            }
        }
    }
    private void CheckDistanceAchievments()
    {
    }

    /// <summary>
    /// Runs only in the playing or tutorial state and when not paused; the order is grounded
    /// handling, lane steering, gravity, speed easing, movement or turn, scoring, then camera.
    /// </summary>
    void FixedUpdate ()
    {
        if (GameManager.Instance == null || GameManager.Instance.currentState == null || GameManager.Instance.currentState.Name == "showingMainMenu" || isPaused || !(GameManager.Instance.currentState.Name == "playingGame" || GameManager.Instance.currentState.Name == "playingTutorial"))
        {
            return;
        }
        UpdateMilestone();
        
        if ( controller.isGrounded )
        {
            // A wall run queued in the air starts on this first grounded step.
            if ( runOnWallQueued )
            {
                player.StartRunOnWall( wallStartPos , wallEndPos );
                runOnWallQueued = false;
            }

            // Discards any vertical velocity on the ground and keeps only the forward run speed.
            moveDirection = transform.forward * speed;

            canQueueInputOnJump = false;
            ResetTilt();
        }
        else
        {
            // Holding Space while the queue window is open queues a jump on the Player.
            if (Input.GetKey(KeyCode.Space) && canQueueInputOnJump)
            {
                player.jumpQueued = true;
                canQueueInputOnJump = false;
            }

            if (GameManager.Instance != null && GameManager.Instance.currentState != null && (GameManager.Instance.currentState.Name == "playingGame" || GameManager.Instance.currentState.Name == "playingTutorial"))
            {
                // Falling 20 below the segment centre ends the run: the character is hidden, the
                // tutorial ends the game and normal play shows the after-death menu.
                if(transform.position.y < currentSegmentCenter.y - 20 && player.currentState.Name!="Idle")
                {
                    player.Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(false);
                    if (DataManager.Instance.isTutorialOn)
                    {
                        GameManager.Instance.EndGame();
                    }
                    else
                        MenuManager.Instance.AfterDeathMenuShowLogic();
                }
            }

        }

        if ( !isPaused )
        {
            // Keeps only the segment centre's sideways component: running along z with right =
            // (1,0,0) gives (cx, 0, 0).
            Vector3 currentCenter = new Vector3( currentSegmentCenter.x * Mathf.Abs( transform.right.x ) , 0 , currentSegmentCenter.z * Mathf.Abs( transform.right.z ) );
            // During wall-run start and end the stored height is kept instead of following the
            // runner's height.
            if (player.currentState != null && (player.currentState.Name == "StartingRunOnWall" || player.currentState.Name == "EndingRunOnWall"))
            {
                playerCenterPos = new Vector3( transform.position.x * Mathf.Abs( transform.forward.x ) , playerCenterPos.y , transform.position.z * Mathf.Abs( transform.forward.z ) );
                playerCenterPos = playerCenterPos + currentCenter;
            }
            else
            {
                playerCenterPos = new Vector3( transform.position.x * Mathf.Abs( transform.forward.x ) , transform.position.y , transform.position.z * Mathf.Abs( transform.forward.z ) );
                playerCenterPos = playerCenterPos + currentCenter;
            }
 
            // Tilt x is scaled by 5, rounded to tenths and clamped to -1..1: 0.12 becomes 0.6, and
            // 0.3 becomes 1.5 and is clamped to 1.
            deviceTilt = Input.acceleration;
            if ( tripDirection == TripDirections.none )
            {
                deviceTilt.x = Mathf.Round( deviceTilt.x * 5 * 10 ) / 10.0f;
                deviceTilt.x = Mathf.Clamp( deviceTilt.x , -1 , 1 );

                // Faster running steers faster: speed 20 gives 3 + 1.5 = 4.5, speed 40 gives 6.
                tiltDamping = 3 + speed / 40 * 3;
            }
            else if ( tripDirection == TripDirections.left )
            {
                // A trip ignores the device and pushes past the clamp range with stronger damping.
                deviceTilt.x = -1.2f;
                tiltDamping = 10;
            }
            else if ( tripDirection == TripDirections.right )
            {
                deviceTilt.x = 1.2f;
                tiltDamping = 10;
            }
                        
            float laneCenterCoord;

            // When the projected centre has no x component, the sideways axis is taken as z;
            // otherwise it is x.
            if ( Mathf.Abs(currentCenter.x) < 0.001f )
            {
                laneCenterCoord = currentCenter.z + ( deviceTilt.x * pathWidth * transform.right.z );
            }
            else
            {
                laneCenterCoord = currentCenter.x + ( deviceTilt.x * pathWidth * transform.right.x );
            }
            Vector3 laneCenter = new Vector3( laneCenterCoord * Mathf.Abs( transform.right.x ) , 0 , laneCenterCoord * Mathf.Abs( transform.right.z ) );
            // Runner's coordinate along the running axis plus its current height; adding
            // laneCenter gives a point level with the runner beside it on the lane.
            Vector3 segmentCenter = new Vector3( transform.position.x * Mathf.Abs( transform.forward.x ) , transform.position.y , transform.position.z * Mathf.Abs( transform.forward.z ) );
            debugMsg = "deviceTilt" + deviceTilt.x + ", laneCenterCoord: " + laneCenterCoord + ", Segment Center: " + currentSegmentCenter;
            // Lane steering is skipped in the wall-run, idle and tripping-to-death states, where
            // other code places the runner.
            if ( player.currentState != null && player.currentState.Name != "StartingRunOnWall" && player.currentState.Name != "RunningOnWall" && player.currentState.Name != "EndingRunOnWall" && player.currentState.Name != "Idle" && player.currentState.Name != "TrippingToDeath" )
            {
                Vector3 laneCenterPos = new Vector3( laneCenter.x + segmentCenter.x , laneCenter.y + segmentCenter.y , laneCenter.z + segmentCenter.z );
                // Each step closes (tiltDamping + forceTiltFactor) * deltaTime of the gap: 4.5 at
                // a 0.02 step moves 9% of the way.
                transform.position = Vector3.Lerp( transform.position , laneCenterPos , ( tiltDamping + forceTiltFactor ) * Time.deltaTime );

                // The trip fires once, when the runner gets within 0.15 of the pushed target.
                if (SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled == true && !tripOnce && tripDirection != TripDirections.none && Vector3.Distance(transform.position, laneCenterPos) < 0.15f)
                {

                    player.Trip();
                    tripOnce = true;
                }
                else if (tripDirection != TripDirections.none && tripOnce && Vector3.Distance(transform.position, laneCenterPos) < 0.1f)
                {
                    tripDirection = TripDirections.none;
                    tripOnce = false;
                }
                else if (SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled == false && tripDirection != TripDirections.none && Vector3.Distance(transform.position, laneCenterPos) < 0.15f)
                {
                    tripOnce = true;
                }
                
            }
            else
            {
                // Any state that skips steering also cancels a pending trip.
                if(tripDirection!=TripDirections.none)
                    tripDirection = TripDirections.none;
            }

            // Subtracts (g + speed / g) * deltaTime: g 30 and speed 30 take 31 * deltaTime per
            // step. The check skips this while DisableGravity has set gravity to 0, which would
            // also divide by zero.
            if ( gravity != 0 )
            {
                moveDirection.y -= ( gravity + speed / gravity ) * Time.deltaTime;
            }


            // Speed stays as it is in the death and idle states.
            if(player.currentState!=null && player.currentState.Name != "NoJumpToDeath" && player.currentState.Name != "NoSlideToDeath" && player.currentState.Name != "BadJumpToDeath" && player.currentState.Name != "Idle" && player.currentState.Name != "TrippingToDeath")
            {

                if(IncreaseSpeed && wantedSpeed < MaxSpeed)
                {
                    Debug.LogError("kjhkh");
                    wantedSpeed += acceleration ;
                }
                // Speed eases toward wantedSpeed * SpeedMultiplier. The Speed setter also scales the
                // run animation.
                if ( Speed != wantedSpeed * SpeedMultiplier )
                {
                    Speed = Mathf.Lerp( Speed , wantedSpeed * SpeedMultiplier , speedDamping * Time.deltaTime );
                }
            }

            // With a turn armed, the runner moves normally until it passes turnCenter along its
            // running axis, then Turn replaces that step's move.
            if ( willTurn )
            {
                if ( Mathf.Abs(currentCenter.x) < 0.001f )
                {
                    if ( ( transform.forward.x >= 0 && transform.position.x > turnCenter.x ) || ( transform.forward.x < 0 && transform.position.x < turnCenter.x ) )
                        Turn( deviceTilt.x );
                    else
                        controller.Move( moveDirection * Time.deltaTime );
                }
                else
                {
                    if ( ( transform.forward.z >= 0 && transform.position.z > turnCenter.z ) || ( transform.forward.z < 0 && transform.position.z < turnCenter.z ) )
                        Turn( deviceTilt.x );
                    else
                        controller.Move( moveDirection * Time.deltaTime );
                }
            }
            else
            {
                controller.Move( moveDirection * Time.deltaTime );
            }
            // Distance grows from Speed, not from the controller's actual displacement.
            distanceTravelled += Speed * Time.deltaTime;
            LevelDistanceScore += Speed * Time.deltaTime * GameManager.Instance.GetMutiplier();
            
        }
        if ( player.currentState != null && cameraTarget != null && !GameManager.Instance.IsPaused() && player.currentState.Name != "NoJumpToDeath" && player.currentState.Name != "NoSlideToDeath" && player.currentState.Name != "BadJumpToDeath" )
        { //stop camera movement after a player dying for watching the death animation
            UpdateCameraTargetPosition();
        }
    }

    /// <summary>
    /// Takes the direction from the runner's centre to the camera target at the runner's height,
    /// blends it 10% toward straight behind and then toward up by camPosAngle / 90, and places the
    /// target that far from the centre, 0.5 further while jumping. camPosAngle 45 gives a 0.5 blend
    /// toward up.
    /// </summary>
    internal void UpdateCameraTargetPosition ()
    {
        Mathf.Clamp( camPosAngle , 0f , 90f );
        float concentration = camPosAngle / 90;

        // Uses the runner's height for the target so the direction has no vertical part before the
        // blends.
        Vector3 targetVector = new Vector3( cameraTarget.position.x , transform.position.y , cameraTarget.position.z );
        dir = ( targetVector - playerCenterPos ).normalized;

        dir = Vector3.Lerp( dir , -transform.forward , 0.1f );
        dir = Vector3.Lerp( dir , transform.up , concentration ).normalized;

        // The base point is on height 0, so the target's height comes only from dir * distance.
        camPos = new Vector3( playerCenterPos.x , 0 , playerCenterPos.z ) + dir * ( player.currentState.Name != "Jumping" ? camDist : camDist + .5f );
        cameraTarget.position = camPos;
    }
    Vector3 dir = new Vector3();
    Vector3 camPos = new Vector3();
    /// <summary>
    /// Stores the centre read by lane steering, Turn and the fall check.
    /// </summary>
    private void UpdateSegmentInfo(Vector3 segmentCenter)
    {
        this.currentSegmentCenter = segmentCenter;
    }
    public Vector3 GetSegmentCenter ()
    {
        return currentSegmentCenter;
    }
    
    /// <summary>
    /// Replaces the whole vector, so any horizontal or vertical velocity from before the jump is
    /// dropped.
    /// </summary>
    private void CalculateJumpSpeed ()
    {
        moveDirection = ( transform.up * CalculateJumpVerticalSpeed() ) + ( transform.forward * Speed );
    }

    private void DisableTurnInput ()
    {
        allowTurnInput = false;
    }

    /// <summary>
    /// Non-turning segments close turn input; every call counts as a crossed segment.
    /// </summary>
    private void AllowTurnInput (bool turningSegment)
    {
        allowTurnInput = turningSegment;
        SegmentsCrossed++;
    }
    /// <summary>
    /// Chooses the turn side without a swipe; Random.Range(-1, 1) on ints returns -1 or 0, so -1
    /// turns right and 0 turns left.
    /// </summary>
    private void AutoTurn ( Segment.TurnDirections direction )
    {
        if ( direction == Segment.TurnDirections.Right )
        {
            TurningDirection = Segment.TurnDirections.Right;
            turningVector = transform.right;
        }
        else if ( direction == Segment.TurnDirections.LeftOrRight )
        {
            int laneToTake = UnityEngine.Random.Range( -1 , 1 );
            if ( laneToTake < 0 )
            {
                TurningDirection = Segment.TurnDirections.Right;
                turningVector = transform.right;
            }
            else
            {
                TurningDirection = Segment.TurnDirections.Left;
                turningVector = -transform.right;
            }
        }
        else if ( direction == Segment.TurnDirections.Left )
        {
            TurningDirection = Segment.TurnDirections.Left;
            turningVector = -transform.right;
        }
    }
    /// <summary>
    /// Records where the turn should happen; FixedUpdate calls Turn once the runner passes it.
    /// </summary>
    public void ArmTurn (Vector3 position)
    {
        willTurn = true;
        turnCenter = position;
    }
    /// <summary>
    /// Turns in place at once, keeping the current speed magnitude along the new forward. The turn
    /// is skipped while falling or tripping to death, but the turn state is cleared either way.
    /// </summary>
    public void ActivateTurn (Vector3 position)
    {
        allowTurnInput = false;
        if ( turningVector != Vector3.zero && player.currentState.Name != "Falling" && player.currentState.Name != "TrippingToDeath" )
        {
            float magnitude = controller.velocity.magnitude;
            moveDirection = Vector3.zero;
            // The controller is switched off while the transform is rewritten and switched back on
            // afterward.
            controller.enabled = false;
            
            transform.forward = turningVector;
            
            controller.enabled = true;
            moveDirection = transform.forward * magnitude;
        }
        turningVector = Vector3.zero;
        turningDirection = Segment.TurnDirections.None;
        willTurn = false;
    }
    /// <summary>
    /// Snaps to turnCenter, faces the chosen side and keeps the runner's lane offset. inTilt is the
    /// current tilt, so a runner at tilt 0.6 ends 0.6 * pathWidth from the new centre.
    /// </summary>
    public void Turn( float inTilt )
    {
        allowTurnInput = false;
        if ( turningVector != Vector3.zero && player.currentState.Name != "Falling" )
        {
            float magnitude = controller.velocity.magnitude;
            moveDirection = Vector3.zero;
            controller.enabled = false;
            transform.position = new Vector3( turnCenter.x , transform.position.y , turnCenter.z );
            transform.forward = turningVector;
            Vector3 currentCenter = new Vector3( currentSegmentCenter.x * Mathf.Abs( transform.right.x ) , 0 , currentSegmentCenter.z * Mathf.Abs( transform.right.z ) );
            Vector3 laneCenter = new Vector3( currentCenter.x + inTilt * pathWidth * transform.right.x , 0 , currentCenter.z + inTilt * pathWidth * transform.right.z );
            // Keeps only the new running-axis coordinate and height, then adds the lane point on
            // the new sideways axis.
            transform.position = new Vector3( transform.position.x * Mathf.Abs( transform.forward.x ) , transform.position.y , transform.position.z * Mathf.Abs( transform.forward.z ) );
            transform.position += laneCenter;
            controller.enabled = true;
            moveDirection = transform.forward * magnitude;
        }
        turningVector = Vector3.zero;
        turningDirection = Segment.TurnDirections.None;
        willTurn = false;
    }
    /// <summary>
    /// While set, FixedUpdate returns before any movement.
    /// </summary>
    void Pause ()
    {
        isPaused = true;
    }
    void Unpause ()
    {
        isPaused = false;
    }
    void OnEnable()
    {
        Debug.LogError("PlayerEnabled");
    }
    /// <summary>
    /// Ignored unless the HUD is showing. It stops input, hides the boost sprites and logs
    /// analytics. With resurrection active it hides the runner, pauses and schedules the respawn,
    /// then returns; otherwise the type of deathObject decides the death animation or the run's
    /// end.
    /// </summary>
    public void Die( object deathObject , bool showSmoke=true)
    {
        if (MenuManager.Instance == null || MenuManager.Instance.currentMenuState != MenuStates.HUD)
            return;

        runOnWallQueued = false;
        DataManager.Instance.canShowPauseMenu = false;
        MenuManager.Instance.hudRef.DisableDust();
        TripHandlerScript.Instance.Reset();

        Shadow.Instance.gameObject.SetActiveRecursively(false);
        
        enablePlayerInput = false;

        if (MenuManager.Instance.hudRef != null)
        {
            if (MenuManager.Instance.hudRef.boostSprite != null && MenuManager.Instance.hudRef.boostSprite.active)
                MenuManager.Instance.hudRef.boostSprite.SetActiveRecursively(false);

            if (MenuManager.Instance.hudRef.megaBoostSprite != null && MenuManager.Instance.hudRef.megaBoostSprite.active)
                MenuManager.Instance.hudRef.megaBoostSprite.SetActiveRecursively(false);

        }

        if(DataManager.Instance.isTutorialOn)
        {
            PluginsManager.Flurry_LogEvent("Death_Level:Tutorial");
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:Tutorial");
        }
        else
        {
            PluginsManager.Flurry_LogEvent("Death_Level:" + DifficultyManager.Instance.currentLevel.LevelName);
        }

        if(TripHandlerScript.Instance!=null)
            TripHandlerScript.Instance.Reset();

        // The death object is kept in both branches so RessurectAfterDeath and
        // RepositionPlayerForRessurection can reuse it.
        if ( !PowerUpsManager.Instance.IsRessurectionActivated )
        {
            PowerUpsManager.Instance.ClearAll();
            this.deathObject = deathObject as GameObject;
        }
        else
        {

            runOnWallQueued = false;
            allowTurnInput = false;
            tripDirection = TripDirections.none;
            this.deathObject = deathObject as GameObject;
            // Uses up the resurrection, briefly unpauses to grant 0.5 seconds of invisibility,
            // then hides the character and pauses again.
            PowerUpsManager.Instance.CancelPickedPowerUp(PowerUpTypes.Ressurection);
            GameManager.Instance.UnpauseGame();
            PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.Invisibility, .5f);
            
            player.Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(false);
            GameManager.Instance.PauseGame();
            if ( deathSmokePrefab != null && showSmoke)
            {
                // Puts the smoke at screen centre at the camera-to-runner depth, so it covers the
                // runner's place on screen.
                Vector3 deathSmokePos = Camera.mainCamera.ScreenToWorldPoint( new Vector3( Screen.width / 2 , Screen.height / 2 , Vector3.Distance( Camera.mainCamera.transform.position , transform.position ) ) );
                Instantiate( deathSmokePrefab , deathSmokePos , Quaternion.identity );
            }
                

            // Three seconds leaves time for the smoke; the no-smoke call from RessurectAfterDeath
            // respawns after 0.1 seconds.
            if( showSmoke )
                Invoke( "RepositionPlayerForRessurection" , 3f);
            else
                Invoke("RepositionPlayerForRessurection", .1f);

            return;
        }
        
        // The obstacle's expected avoidance action picks the animation: missing the action gives a
        // no-jump or no-slide death, and doing it badly gives a bad-jump death.
        Obstacle obs = ( deathObject as GameObject ).GetComponent<Obstacle>();
        if ( obs != null && obs.mainActionForDeathAnimation != Obstacle.ObstacleAvoidanceActions.None)
        {
            switch ( obs.mainActionForDeathAnimation )
            {
                case Obstacle.ObstacleAvoidanceActions.Jump:
                    if ( player.currentState.Name != "Jumping" )
                        player.DieForNotJumping();
                    else
                    {
                        player.DieForBadJump();
                    }
                    EnemiesHandlerScript.Instance.Reset();
                    break;
                // Running gives a no-jump death, jumping a bad jump; any other state hides the
                // character and ends the run or shows the menu.
                case Obstacle.ObstacleAvoidanceActions.JumpOrSlide:
                    if ( player.currentState.Name == "Running" )
                        player.DieForNotJumping();
                    else if ( player.currentState.Name == "Jumping" )
                    {
                        player.DieForBadJump();
                    }
                    else
                    {
                        player.Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(false);
                        if(DataManager.Instance.isTutorialOn)
                        {
                            GameManager.Instance.EndGame();
                        }
                        else
                             MenuManager.Instance.AfterDeathMenuShowLogic();
                    }
                    EnemiesHandlerScript.Instance.Reset();
                    break;
                // Dying while already sliding skips the animation and goes to respawn or the end
                // of the run.
                case Obstacle.ObstacleAvoidanceActions.Slide:
                    if ( player.currentState.Name != "Sliding" )
                        player.DieForNotSliding();
                    else
                    {
                        if ( PowerUpsManager.Instance.IsRessurectionActivated )
                        {
                            RepositionPlayerForRessurection();
                        }
                        else
                        {
                            player.Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(false);
                            if(DataManager.Instance.isTutorialOn)
                            {
                                GameManager.Instance.EndGame();
                            }
                            else
                                MenuManager.Instance.AfterDeathMenuShowLogic();
                        }
                    }
                    EnemiesHandlerScript.Instance.Reset();
                    break;
                // Other avoidance actions have no animation and go straight to respawn or the end
                // of the run.
                default:
                    if ( PowerUpsManager.Instance.IsRessurectionActivated )
                    {
                        RepositionPlayerForRessurection();
                    }
                    else
                    {
                        player.Characters[GameManager.Instance.SelectedPlayerIndex].gameObject.SetActiveRecursively(false);

                        if (DataManager.Instance.isTutorialOn)
                        {
                            GameManager.Instance.EndGame();
                        }
                        else
                            MenuManager.Instance.AfterDeathMenuShowLogic();
                    }
                    break;
            }

            PluginsManager.Flurry_LogEvent("Death_Manner:Obstacle");
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:Obstacle");

        }

        else if ( ( deathObject as GameObject ).GetComponent<DeathTrigger>() != null )
        {

            // A death trigger plays a fall using the trigger's deadDrop value.
            player.Fall( ( deathObject as GameObject ).GetComponent<DeathTrigger>().deadDrop );
            PluginsManager.Flurry_LogEvent("Death_Manner:Falling");
            Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Manner:Falling");
            EnemiesHandlerScript.Instance.Reset();
        }
        else if ( (deathObject as GameObject).GetComponent<TripHandlerScript>() != null)
        {
                // An enemy death plays the trip death and shows the death dust.
                GameManager.Instance.Player.TripToDie();
                MenuManager.Instance.hudRef.ShowDust(DustCategories.OnDeath);

                PluginsManager.Flurry_LogEvent("Death_Manner:TripDeath");
                Debug.Log("Flurry: Apsalar:GamePlay_LevelStarted:Death_Level:TripDeath");
        }
        else
        {
            if ( PowerUpsManager.Instance.IsRessurectionActivated )
            {
                RepositionPlayerForRessurection();
            }
            else
            {
                GameManager.Instance.Player.TripToDie();
            }
            EnemiesHandlerScript.Instance.Reset();

        }
        
    }

    /// <summary>
    /// Grants a 30 second resurrection and reruns Die on the saved object with no smoke, so Die
    /// takes the resurrection path and repositions after 0.1 seconds.
    /// </summary>
    public void RessurectAfterDeath ()
    {
        PowerUpsManager.Instance.PickedPowerUp( PowerUpTypes.Ressurection , 30f );
        Die( deathObject , false);
    }

    /// <summary>
    /// Lowers speed by 7 with a floor of 15 (30 becomes 23, 18 becomes 15), then chooses a spawn
    /// point and facing from the kind of object that killed the runner.
    /// </summary>
    internal void RepositionPlayerForRessurection()
    {
        EnemiesHandlerScript.Instance.Reset();
        Speed -= 7;
        if ( Speed < 15 )
            Speed = 15f;

        // The obstacle's parent must carry a Segment; the runner faces the segment's first next
        // point and spawns 4 further along.
        if(deathObject!=null && deathObject.GetComponent<Obstacle>()!=null)
        {
            Debug.Log("Death By Obstacles");
            Segment currentSegment = deathObject.transform.parent.GetComponent<Segment>();
            Vector3 spawnPos = GetNearestPointOnSegment(currentSegment);
            transform.forward = currentSegment.NextSegmentPoints[0].position-currentSegment.transform.position;
            transform.forward = transform.forward.normalized;
            spawnPos += transform.forward*4f;
            
            // Near the pivot, spawning snaps onto it 1 up and faces from the pivot to the next
            // point.
            if(currentSegment.Pivot!=null && Vector3.Distance(currentSegment.Pivot.position, spawnPos) < 3)
            {
                spawnPos = currentSegment.Pivot.position + Vector3.up;
                transform.forward = currentSegment.NextSegmentPoints[0].position - currentSegment.Pivot.position;
                transform.forward = transform.forward.normalized;
            }
            player.Ressurect(spawnPos);
        }
        else if(deathObject != null && deathObject.GetComponent<DeathTrigger>() != null)
        {
            Debug.Log("Death By Death Triggers");
            DeathTrigger trigger = deathObject.GetComponent<DeathTrigger>();
            Segment currentSegment = trigger.transform.parent.GetComponent<Segment>();
            // Fall deaths spawn at the nearest segment point, obstacle-trigger deaths 4 further
            // along, and turn falls on the pivot.
            switch (trigger.deathType)
            {
                case Player.DeathType.FallDeath:
                    {
                        Debug.Log("Death Type FallDeath");
                        Vector3 spawnPos = GetNearestPointOnSegment(currentSegment) + Vector3.up * 1;
                        if ( currentSegment.Pivot != null && Vector3.Distance ( currentSegment.Pivot.position , spawnPos ) < 3 )
                        {
                            spawnPos = currentSegment.Pivot.position + Vector3.up;
                            transform.forward = currentSegment.NextSegmentPoints[0].position - currentSegment.Pivot.position;
                            transform.forward = transform.forward.normalized;


                            // Places the camera 5 units behind the spawn point so it does not sweep
                            // in from where the runner died.
                            Camera.mainCamera.transform.position = cameraTarget.position = spawnPos - transform.forward * 5.0f;
                        }
                        player.Ressurect(spawnPos);
                        
                        
                    }

                    break;
                case Player.DeathType.FallInGap:
                    {
                        Debug.Log("Death Type FallInGap");
                        Vector3 spawnPos = GetNearestPointOnSegment(currentSegment) + Vector3.up * 1;
                        if ( currentSegment.Pivot != null && Vector3.Distance ( currentSegment.Pivot.position , spawnPos ) < 3 )
                        {
                            spawnPos = currentSegment.Pivot.position + Vector3.up;
                            transform.forward = currentSegment.NextSegmentPoints[0].position - currentSegment.Pivot.position;
                            transform.forward = transform.forward.normalized;


                            Camera.mainCamera.transform.position = cameraTarget.position = spawnPos - transform.forward * 5.0f;
                        }
                        player.Ressurect(spawnPos);
                        
                    }
                    break;
                case Player.DeathType.HitObstacleDeath:
                    {
                        Debug.Log("Death Type HitObstacleDeath");
                        Vector3 spawnPos = GetNearestPointOnSegment(currentSegment, true) + Vector3.up * 1;
                        if ( currentSegment.Pivot != null && Vector3.Distance ( currentSegment.Pivot.position , spawnPos ) < 3 )
                        {
                            spawnPos = currentSegment.Pivot.position + Vector3.up;
                            transform.forward = currentSegment.NextSegmentPoints[0].position - currentSegment.Pivot.position;
                            transform.forward = transform.forward.normalized;


                            Camera.mainCamera.transform.position = cameraTarget.position = spawnPos - transform.forward * 5.0f;
                        }
                        Debug.Log( "SpawnPos:" + spawnPos );
                        player.Ressurect(spawnPos);
                        
                    }
                    break;
                
                // Respawns on the turn pivot facing the first next point, keeping the current
                // speed, and resets the segment centre to the pivot collider's centre.
                case Player.DeathType.FallAtTurn:
                    {
                        Debug.Log("Death Type FallAtTurn");
                        float magnitude = controller.velocity.magnitude;
                        moveDirection = Vector3.zero;
                        allowTurnInput = false;
                        turningVector = Vector3.zero;
                        turningDirection = Segment.TurnDirections.None;
                        Vector3 spawnPos = currentSegment.Pivot.position + Vector3.up * 1;
                        Bounds currentBound = currentSegment.Pivot.collider.bounds;
                        UpdateSegmentInfo(currentBound.center);
                        transform.forward = currentSegment.NextSegmentPoints[0].forward;
                        moveDirection = transform.forward * magnitude;
                        
                        Camera.mainCamera.transform.position = cameraTarget.position = spawnPos - transform.forward * 5.0f;

                        
                        
                        // On forked segments a right turn takes path 1, anything else path 0.
                        if(currentSegment.NextSegmentPoints.Count>1)
                        {
                            if(currentSegment.segmentType==Segment.SegmentTypes.RightTurn)
                                SegmentsGenerator.Instance.ChoosePath(1);
                            else
                                SegmentsGenerator.Instance.ChoosePath(0);
                        }
                        
                        player.Ressurect(spawnPos);
                    }
                    break;
            }
        }
        else if(deathObject!=null && deathObject.GetComponent<TripHandlerScript>()!=null)
        {
            // Respawns at the last computed centre position.
            Debug.Log("Death by Enemies");
			player.Ressurect(PlayerCenterPos);
        }
        else
        {
            Debug.LogError("Unknown Death Scenario!");
        }
        
    }
    private Vector3 GetNearestPointOnSegment(Segment segment,bool avoidObstacle=false)
    {
        Vector3 pos = transform.position;
        // Keeps the runner's position along the track and snaps its sideways position to the
        // segment centre, 2 up. avoidObstacle moves it 4 further along the running direction.
        if(Mathf.Abs(transform.forward.x)>.5f)
        {
            pos = new Vector3( pos.x , segment.transform.position.y+2f , segment.transform.position.z );
            if(avoidObstacle)
                pos+=new Vector3(4f*Mathf.Sign(transform.forward.x),0,0);
        }
        else
        {
            pos = new Vector3( segment.transform.position.x , segment.transform.position.y + 2f , pos.z );
            if ( avoidObstacle )
                pos += new Vector3( 0 , 0 , 4f*Mathf.Sign(transform.forward.z) );
        }
        return pos;
    }

    /// <summary>
    /// Reports the controller's grounded flag from its last Move.
    /// </summary>
    internal bool IsGrounded ()
    {
        return controller.isGrounded;
    }

    /// <summary>
    /// Saves the current target and sets Speed and wantedSpeed to the boost together, so there is
    /// no easing up. The fire loop is stopped before it is played so it restarts.
    /// </summary>
    internal void ActivateTurboSpeed( int speedBoost )
    {
        Debug.LogError("Here1");
        speedAtTurbo = wantedSpeed;
        PowerUpEffectManager.instance.ActivatePowerUp(PowerUpTypes.TurboRun);
        player.RunAnimationSpeed = 2.2f;
        wantedSpeed = Speed = speedBoost;
        SoundsManager.Instance.StopSound(SoundsManager.LevelSoundsEnum.FireSpeedLoop);
        SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.FireSpeedLoop, true);
	}

	/// <summary>
	/// Restores the saved target but starts 10 below it, never under startSpeed, and eases back up:
	/// saved 35 with startSpeed 20 gives 25, saved 28 gives 20.
	/// </summary>
	internal void DeactivateTurboSpeed( int speedBoost )
	{
        Debug.LogError("Here11");
		wantedSpeed = speedAtTurbo;
        Speed = speedAtTurbo - 10 < startSpeed ? startSpeed : speedAtTurbo - 10;
		speedAtTurbo = 0;
		player.RunAnimationSpeed = 1;
	}

	/// <summary>
	/// Halves the boost as the new target (60 gives 30), warns the segments unless invisibility is
	/// active and toggles the turbo effect.
	/// </summary>
	private void TurboSpeedWarningSpeed ( int speedBoost )
	{
        Debug.LogError("Here12");
        wantedSpeed = speedBoost*.5f;

        if(!PowerUpsManager.Instance.IsInvisibilityActivated)
            SegmentsGenerator.Instance.BroadcastMessage( "TurboRunWarning" , SendMessageOptions.DontRequireReceiver );
        player.SetNormalSpeedTurboRun();

	    PowerUpEffectManager.instance.TogglePowerUp(PowerUpTypes.TurboRun);
	}

    /// <summary>
    /// Warns the segments unless a boost is active and toggles the invisibility effect.
    /// </summary>
    internal void InvisibilityWarning()
    {
        if (!PowerUpsManager.Instance.IsBoostActivated)
        {
            SegmentsGenerator.Instance.BroadcastMessage("TurboRunWarning", SendMessageOptions.DontRequireReceiver);
        }
        PowerUpEffectManager.instance.TogglePowerUp( PowerUpTypes.Invisibility );
    }

    /// <summary>
    /// Also updates the jump animation speed for the new height.
    /// </summary>
    public void SetJumpHeight ( float height )
    {
        
        jumpHeight = height;
        player.AdjustJumpAnimationSpeed( height );
    }

    internal void ReduceJumpSpeed ( bool b )
    {
        doReduceJumpSpeed = b;
    }

    internal void DisableTrippingInput ()
    {
        allowTrippingInput = false;
    }
    internal void EnableTrippingInput ()
    {
        allowTrippingInput = true;
    }
    /// <summary>
    /// Zeroing gravity also skips the gravity step in FixedUpdate.
    /// </summary>
    internal void DisableGravity ()
    {
        gravity = 0;
    }
    /// <summary>
    /// Restores from GravitySetting, not from the value gravity had before.
    /// </summary>
    internal void EnableGravity ()
    {
        gravity = GravitySetting;
    }

    /// <summary>
    /// Stores the wall side and endpoints for a later sideways swipe.
    /// </summary>
    internal void EnableRunOnWallInput ( RunOnWallTrigger.WallSide wallSide , Vector3 runStartPos , Vector3 runEndPos )
    {
        this.wallSide = wallSide;
        this.wallEndPos = runEndPos;
        this.wallStartPos = runStartPos;

        allowRunOnWallInput = true;
    }
    internal void DisableRunOnWallInput ()
    {
        allowRunOnWallInput = false;
    }

    internal void SetCameraAccordingToJump ()
    {
    }

    /// <summary>
    /// Applies only when the new maximum is at most 40 and the current one is at least 15. Lowering
    /// also lowers wantedSpeed: MaxSpeed 30 with settings 25 sets both to 25, settings 35 sets only
    /// MaxSpeed, and settings 50 is ignored.
    /// </summary>
    internal void ApplyPlayerSettings ( DifficultyLevel.PlayerSettings settings )
    {
        if(settings!=null)
        {
            if(settings.MaxSpeed<=40 && MaxSpeed>=15f)
            {
                if(settings.MaxSpeed<MaxSpeed)
                {
                    wantedSpeed = MaxSpeed = settings.MaxSpeed;
                }
                else
                {
                    MaxSpeed = settings.MaxSpeed;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies the speed target in FixedUpdate: wantedSpeed 20 at 1.5 eases Speed toward 30.
    /// </summary>
    public float SpeedMultiplier = 1f;
}
