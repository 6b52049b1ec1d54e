/*
 * Scrolls the main texture offset of this object's material on x and/or y between minOffset and
 * maxOffset. Each enabled axis either wraps back to minOffset after reaching maxOffset, or
 * ping-pongs between them. The two axes share one range but keep separate speeds and progress
 * values.
 */
using UnityEngine;

public class OffsetChanging : MonoBehaviour {
	public float xSpeed;
	public float ySpeed;
	
	public float maxOffset;
	public float minOffset;
	
	public bool  xOffsetChange;
	public bool xOffsetPingPong;
	
	public bool  yOffsetChange;
	public bool yOffsetPingPong;
	
	private float startTime;
	private Material offsetMat;
	
	private float xOffsetVal, yOffsetVal; 
	private float xOffsetLerpVal, yOffsetLerpVal; 
	void Start () 
	{
		// Reading renderer.material gives this renderer its own material instance, so the offset
		// change does not spread to other objects sharing the asset.
		offsetMat = renderer.material;
		startTime = Time.realtimeSinceStartup;
		xOffsetLerpVal = 0.0f;
	}
	
	void Update()
	{
		if(xOffsetChange && !xOffsetPingPong)
		{
			
			// The offset is taken before the progress advances, so it trails the progress by one
			// frame. Mathf.Lerp clamps t to 0–1, so an overshoot yields maxOffset.
			xOffsetVal = Mathf.Lerp(minOffset, maxOffset, xOffsetLerpVal);
			// Example: with xSpeed 0.5, progress rises by 0.5 per second, so a full sweep takes
			// about two seconds before the wrap.
			xOffsetLerpVal += xSpeed * Time.deltaTime;
			
			//lerp hack...nothing more...sigh!!
			if(xOffsetLerpVal > 1.0f)
			{
				xOffsetLerpVal = 0.0f;
			}
			
		}
		else if(xOffsetChange && xOffsetPingPong)
		{
			
			xOffsetVal = Mathf.Lerp(minOffset, maxOffset, xOffsetLerpVal);
			xOffsetLerpVal += xSpeed * Time.deltaTime;
			
			if(xOffsetLerpVal < 0.0f || 
				xOffsetLerpVal > 1.0f)
			{
				// Flipping the speed's sign makes the next frames step progress back inside 0–1;
				// clamping in Lerp hides the one-frame overshoot.
				xSpeed *= -1.0f;
			}
		}
		
		if(yOffsetChange && !yOffsetPingPong)
		{
		
			yOffsetVal = Mathf.Lerp(minOffset, maxOffset, yOffsetLerpVal);
			yOffsetLerpVal += ySpeed * Time.deltaTime;
			
			//lerp hack...nothing more...sigh!!
			if(yOffsetLerpVal > 1.0f)
			{
				yOffsetLerpVal = 0.0f;
			}
		}
		else if(yOffsetChange && yOffsetPingPong)
		{
		
			yOffsetVal = Mathf.Lerp(minOffset, maxOffset, yOffsetLerpVal);
			yOffsetLerpVal += ySpeed * Time.deltaTime;
			
			if(yOffsetLerpVal < 0.0f || 
				yOffsetLerpVal > 1.0f)
			{
				ySpeed *= -1.0f;
			}
		}
		
		// Both axes are written every frame; an axis that is not animating keeps its last value,
		// which starts at 0.
		offsetMat.SetTextureOffset("_MainTex", new Vector2(xOffsetVal, yOffsetVal));
	}
}
