using UnityEngine;

/// <summary>
/// The filler between two platforms of a variable-height segment: it is stretched over the
/// height difference and placed halfway between the two heights.
/// </summary>
public class AdjustableFillGap : MonoBehaviour
{
    public Transform filler;

    private bool measured;
    private float baseY;
    private Vector3 baseScale;

    public void MakeAdjustment(int previousDeltaHeight, int currentDeltaHeight)
    {
        Transform t = filler != null ? filler : transform;
        if (!measured)
        {
            measured = true;
            baseY = t.localPosition.y;
            baseScale = t.localScale;
        }

        int low = previousDeltaHeight < currentDeltaHeight ? previousDeltaHeight : currentDeltaHeight;
        int gap = currentDeltaHeight - previousDeltaHeight;
        if (gap < 0)
            gap = -gap;
        t.localScale = new Vector3(baseScale.x, gap > 0 ? gap : baseScale.y, baseScale.z);
        t.localPosition = new Vector3(t.localPosition.x, baseY + low + gap * 0.5f, t.localPosition.z);
    }
}
