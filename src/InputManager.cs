/*
 * Turns drag gestures into player input. While enabled, it subscribes to the drag move and drag
 * end events. For drags inside gesturesArea it sends the swipe direction to the player as
 * HandleInput through GameManager, and sends ResetTilt when the drag is released. One persistent
 * instance is kept: Instance finds it or creates it, and Awake destroys any other copy.
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
	/// <summary>
	/// Sized from the screen when the field is initialized, so it covers the whole screen at that
	/// moment and does not follow later resolution changes.
	/// </summary>
	private Rect gesturesArea = new Rect(0,0,Screen.width,Screen.height);
	
	private InputManager()
	{
	}
	//-----------------------------------------------------------------
	// Singleton Implementation
	//-----------------------------------------------------------------
	private static InputManager instance = null;
	public static InputManager Instance
	{	
		get
		{	
			if(instance == null)
			{	
				GameObject go = GameObject.Find("InputManager");
				if(go != null)
				{
					instance = go.GetComponent<InputManager>();
				}
			}
			
			if(instance == null)
			{	
				GameObject go = new GameObject("InputManager");
				instance = go.AddComponent(typeof(InputManager)) as InputManager;
				
				Debug.Log( "Could not locate InputManager object. \n InputManager was Generated Automatically.");
			}
			
			return instance;
		}
	}
	
	void Awake()
	{
		// Instance looks only for an object named InputManager, so a copy on an object with
		// another name is replaced by a generated one and then destroyed here.
		if(Instance != this)
		{	
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(transform.gameObject);
	}
	void Start () 
	{
	}
	void OnEnable()
	{	
		FingerGestures.OnDragMove += FingerGestures_OnDragMove;
		FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
	}
	void OnDisable()
	{	
		// Also sent on disable, so turning input off in the middle of a drag still clears any
		// tilt.
		GameManager.Instance.SendMessageToPlayer("ResetTilt",SendMessageOptions.DontRequireReceiver);
		FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
		FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
	}
	private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
	{	
		if(gesturesArea.Contains(fingerPos))
		{	
			// The delta is normalized first, so only its direction matters, not how far the finger
			// moved this frame.
			FingerGestures.SwipeDirection direction = FingerGestures.GetSwipeDirection(delta.normalized,.5f);
			GameManager.Instance.SendMessageToPlayer("HandleInput",direction,SendMessageOptions.DontRequireReceiver);
		}
	}
	private void FingerGestures_OnDragEnd(Vector2 fingerPos)
	{	
		if(gesturesArea.Contains(fingerPos))
		{
			GameManager.Instance.SendMessageToPlayer("ResetTilt",SendMessageOptions.DontRequireReceiver);
		}
	}
}
