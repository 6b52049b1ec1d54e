using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece of the track with a trigger box over it. The runner entering the box learns the
/// segment's centre line and whether it may turn here; on a turning segment, reaching the box of
/// the Pivot arms the turn, so a swipe made before the pivot turns the runner at its centre.
/// </summary>
public class Segment : MonoBehaviour
{
    public enum TurnDirections
    {
        None,
        Left,
        Right,
        LeftOrRight
    }

    public enum SegmentTypes
    {
        Straight,
        LeftTurn,
        RightTurn,
        TwoWay
    }

    public Transform Pivot;
    public List<Transform> NextSegmentPoints = new List<Transform>();
    public SegmentTypes segmentType = SegmentTypes.Straight;
    public TurnDirections turnDirection = TurnDirections.None;
    public bool isInPivotTrigger;
    public float positionAheadDistance = 2f;

    private BoxCollider pivotBox;

    protected virtual void Start()
    {
        if (Pivot != null)
            pivotBox = Pivot.GetComponent<BoxCollider>();
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// The runner is in the pivot's box: the turn happens when it passes the pivot's centre, if a
    /// turn was swiped by then.
    /// </summary>
    protected virtual void InPivotTrigger()
    {
        isInPivotTrigger = true;
        GameManager.Instance.PlayerController.ArmTurn(Pivot.position);
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
            return;

        isInPivotTrigger = false;

        // A turning segment's pivot lies on the centre line of both the way in and the way out.
        Vector3 centre = Pivot != null ? Pivot.position : transform.position;
        other.gameObject.SendMessage("UpdateSegmentInfo", centre, SendMessageOptions.DontRequireReceiver);
        other.gameObject.SendMessage("AllowTurnInput", Pivot != null, SendMessageOptions.DontRequireReceiver);
        // In auto mode, and in a boost (which no fall kills), the segment turns the runner itself.
        if (Pivot != null && (GameManager.Instance.RunInAutoMode || PowerUpsManager.Instance.IsBoostActivated))
            other.gameObject.SendMessage("AutoTurn", turnDirection, SendMessageOptions.DontRequireReceiver);

        SegmentsGenerator.Instance.PlayerEnteredSegment(this);
        if (SegmentsGenerator.Instance.showSegmentDebugInfo)
            Debug.Log("Segment entered: " + name + " type: " + segmentType + " turn: " + turnDirection);

        CheckPivot(other);
    }

    protected void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
            CheckPivot(other);
    }

    private void CheckPivot(Collider other)
    {
        if (Pivot == null || isInPivotTrigger)
            return;
        if (pivotBox == null)
            pivotBox = Pivot.GetComponent<BoxCollider>();
        if (pivotBox == null)
            return;

        Vector3 position = other.transform.position;
        Vector3 boxCentre = Pivot.position + pivotBox.center;
        if (Mathf.Abs(position.x - boxCentre.x) <= pivotBox.size.x * 0.5f
            && Mathf.Abs(position.z - boxCentre.z) <= pivotBox.size.z * 0.5f)
        {
            InPivotTrigger();
        }
    }

    /// <summary>
    /// A point on the segment ahead of the item, along the segment's direction.
    /// </summary>
    public virtual Vector3 GetPositionAhead(InteractiveItem item)
    {
        return item.transform.position + transform.forward * positionAheadDistance;
    }
}
