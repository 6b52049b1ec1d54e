using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the track, whose segments are its children: keeps the player category and the height
/// variation that the difficulty settings give, keeps one branch at a fork, and makes the run
/// endless by adding a copy of a straight segment after the last one whenever the runner enters
/// it. ResetTrack puts the track back as the scene built it.
/// </summary>
public class SegmentsGenerator : MonoBehaviour
{
    private static SegmentsGenerator instance = null;
    public static SegmentsGenerator Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(SegmentsGenerator)) as SegmentsGenerator;
            return instance;
        }
    }

    public PlayerCategory CurrentPlayerCategory = new PlayerCategory { trippingEnabled = true };
    public int CurrentHeightVariation;
    public bool showSegmentDebugInfo;

    /// <summary>Copied after the last segment; an object outside the track (inactive or an asset).</summary>
    public Segment straightSegmentTemplate;
    /// <summary>The last segment of the track as the scene builds it.</summary>
    public Segment lastSegment;
    /// <summary>How many added segments stay; older ones, far behind the runner, go.</summary>
    public int maxAddedSegments = 4;

    private Segment currentSegment;
    private Segment trackEnd;
    private bool extendTrack;
    private List<GameObject> addedSegments = new List<GameObject>();
    private List<GameObject> hiddenObjects = new List<GameObject>();

    void Start()
    {
        trackEnd = lastSegment;

        // The track is at ground height around its raised stretches: the first segment of a stretch
        // fills the step up to it, its end segment the step back down.
        foreach (VariableHeightSegment raised in GetComponentsInChildren<VariableHeightSegment>(true))
        {
            if (raised.beginContinousSegment == null)
                raised.AdjustFillGap(0, CurrentHeightVariation);
            if (raised.isEndContinousSegment)
                raised.AdjustEndFillGap(0);
        }
    }

    void Update()
    {
        if (extendTrack)
        {
            extendTrack = false;
            AddSegment(trackEnd.NextSegmentPoints[0]);
        }
    }

    /// <summary>
    /// Called by a segment that the runner enters. Entering the last one adds the next.
    /// </summary>
    internal void PlayerEnteredSegment(Segment segment)
    {
        currentSegment = segment;
        if (segment == trackEnd && straightSegmentTemplate != null && segment.NextSegmentPoints.Count > 0)
            extendTrack = true;
    }

    /// <summary>
    /// Hides a piece of the track (a picked coin, a broken vase, a branch not taken) until the
    /// next ResetTrack.
    /// </summary>
    internal void Hide(GameObject piece)
    {
        piece.SetActive(false);
        hiddenObjects.Add(piece);
    }

    /// <summary>
    /// At the fork the runner is on, keeps the branch that starts at NextSegmentPoints[path] and
    /// hides the others.
    /// </summary>
    public void ChoosePath(int path)
    {
        if (currentSegment == null)
            return;

        for (int i = 0; i < currentSegment.NextSegmentPoints.Count; i++)
        {
            if (i == path)
                continue;
            Segment branch = SegmentStartingAt(currentSegment.NextSegmentPoints[i].position);
            if (branch != null && branch.gameObject.activeSelf)
                Hide(branch.gameObject);
        }
    }

    /// <summary>
    /// Puts the track back for a new run: the added segments go, hidden pieces come back, the
    /// lessons of the tutorial can play again.
    /// </summary>
    public void ResetTrack()
    {
        foreach (GameObject added in addedSegments)
        {
            if (added != null)
                Destroy(added);
        }
        addedSegments.Clear();

        foreach (GameObject piece in hiddenObjects)
        {
            if (piece != null)
                piece.SetActive(true);
        }
        hiddenObjects.Clear();

        foreach (Segment segment in GetComponentsInChildren<Segment>(true))
            segment.isInPivotTrigger = false;

        TutorialSegment[] lessons = FindObjectsOfType(typeof(TutorialSegment)) as TutorialSegment[];
        if (lessons != null)
        {
            foreach (TutorialSegment lesson in lessons)
                lesson.EnterOnce = false;
        }

        currentSegment = null;
        trackEnd = lastSegment;
        extendTrack = false;
    }

    private void AddSegment(Transform point)
    {
        GameObject added = Instantiate(straightSegmentTemplate.gameObject, point.position, Quaternion.identity) as GameObject;
        added.transform.forward = point.forward;
        added.transform.parent = transform;
        added.SetActive(true);
        addedSegments.Add(added);
        trackEnd = added.GetComponent<Segment>();

        if (addedSegments.Count > maxAddedSegments)
        {
            Destroy(addedSegments[0]);
            addedSegments.RemoveAt(0);
        }
    }

    private Segment SegmentStartingAt(Vector3 point)
    {
        foreach (Segment segment in GetComponentsInChildren<Segment>(true))
        {
            if (segment != straightSegmentTemplate && Vector3.Distance(segment.transform.position, point) < 0.5f)
                return segment;
        }
        return null;
    }
}
