/*
 * Moves a CharacterController forward at a fixed speed, with gravity and a Space jump when
 * grounded. Changes in device tilt shift it sideways, and the arrow keys turn it 90 degrees. An
 * on-screen Pause button toggles movement, and a label shows tilt and facing.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private string debugMsg;
    private CharacterController controller;
    private float speed;
    private Vector3 moveDir;
    private float gravity;
    private float jumpForce;
    private float lastTiltX;
    private float deviceTiltX;
    private float currXDelta;
    private bool isPaused;
	private Vector3 targetPosition;
    
    void Start()
    {
        controller = GetComponent<CharacterController>();
        speed = 20.0f;
        gravity = -10.0f;
        jumpForce = 50.0f;
        lastTiltX = 0.0f;
        isPaused = false;
    }
    
    void Update()
    {
        // Rounding to two decimals ignores jitter below 0.01; for example 0.234 becomes 0.23.
        deviceTiltX = Mathf.Round(Input.acceleration.x * 100.0f)/100.0f; 
        targetPosition = transform.position;
    
    
        if(!Mathf.Approximately(0.0f, lastTiltX - deviceTiltX))
        {
            // Example: tilt goes from 0.10 to 0.25, giving a delta of -0.15, so the target moves
            // 0.15 units toward -right.
            currXDelta = lastTiltX - deviceTiltX;
            lastTiltX = deviceTiltX;
            
            targetPosition = transform.position + transform.right * currXDelta;
        }
        
        debugMsg = "AccelX: " + deviceTiltX + ", forward: " + transform.forward;
        // Tilt keeps being tracked while paused, so a tilt change made during the pause is
        // recorded without moving the player.
        if(!isPaused)
        {
            // Forward motion (20 units per second), gravity and jump are scaled by deltaTime; the
            // tilt's sideways shift is added once, in the frame the tilt changed.
            moveDir = transform.forward * Time.deltaTime * speed;
            moveDir += new Vector3(0.0f, gravity, 0.0f) * Time.deltaTime;
            moveDir += targetPosition - transform.position;
            
            // isGrounded reflects the previous Move call, so the jump check uses last frame's
            // contact.
            if(controller.isGrounded && Input.GetKey(KeyCode.Space))
            {
                moveDir += new Vector3(0.0f, jumpForce, 0.0f) * Time.deltaTime;
            }
            
            // GetKeyDown is true only in the frame the key goes down, so one press turns 90 degrees
            // once.
            if(Input.GetKeyDown(KeyCode.LeftArrow)){ transform.forward = -transform.right;}
            if(Input.GetKeyDown(KeyCode.RightArrow)){transform.forward = transform.right;}
            if(controller != null) 
            {
                controller.Move(moveDir);
            }
        }
        
    }
    
    void OnGUI()
    {
       GUI.Label(new Rect(10.0f, 10.0f, 300.0f, 50.0f), debugMsg);
       
       if(GUI.Button(new Rect(Screen.width - 70.0f, 20.0f, 60.0f, 20.0f), "Pause"))
       {
            isPaused = !isPaused;
       }
    }
	
	
}
