/*
 * Segment whose listed objects are raised by the generator's current height variation when it
 * wakes, with item positions ahead offset by that variation as well. Fill-gap adjustments are
 * forwarded to an optional AdjustableFillGap, and AdjustEndFillGap uses the height stored at wake
 * as the previous height.
 */
using UnityEngine;

public class VariableHeightSegment : Segment {
	
	public Transform[] objectsToBeMoved;
    public VariableHeightSegment beginContinousSegment;
    public bool isEndContinousSegment; 
    public AdjustableFillGap adjustableFillGap;
    /// <summary>
    /// Holds the variation applied in Awake; it stays 0 if there were no non-null objects to move.
    /// </summary>
    int deltaHeight;
				
	void Awake () 
	{
        
        ///we need to update the height of the platforms when instantiated
        //as it might happen that they were switched off while generating so no script awake call
        if (objectsToBeMoved != null && objectsToBeMoved.Length > 0)
        {
            foreach (Transform t in objectsToBeMoved)
            {
                if (t!=null)
                {
                    // Every object gets the same value; for example, with a variation of 3, each
                    // object rises 3 units.
                    deltaHeight = SegmentsGenerator.Instance.CurrentHeightVariation;
                    t.position = t.position + Vector3.up * deltaHeight;
                }		
            }
            
        }
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	void Update()
	{
	}
	
	protected override void InPivotTrigger()
	{
		base.InPivotTrigger();
	}
	
	public void AdjustFillGap( int previousDeltaHeight, int currentDeltaHeight)
    {
        if (adjustableFillGap != null)
        {
            adjustableFillGap.MakeAdjustment(previousDeltaHeight, currentDeltaHeight);
        }
    }

    /// <summary>
    /// Unlike AdjustFillGap, the previous height here is the one this segment stored in Awake.
    /// </summary>
    public void AdjustEndFillGap(int currentDeltaHeight)
    {
        if (adjustableFillGap != null)
            adjustableFillGap.MakeAdjustment(deltaHeight, currentDeltaHeight);
    }

    public override Vector3 GetPositionAhead(InteractiveItem item)
    {
        Vector3 v = base.GetPositionAhead(item);
        // Reads the generator's variation at call time, which can differ from the deltaHeight
        // stored in Awake.
        v += new Vector3(0,SegmentsGenerator.Instance.CurrentHeightVariation,0);
        return v;
    }
}
