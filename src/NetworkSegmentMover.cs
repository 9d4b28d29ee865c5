/*
 * Records the bus's path as a trail of nodes spaced SAMPLE_DISTANCE apart and, each physics step,
 * places every attached segment on that trail at a fixed distance behind the head. dropNode runs
 * every 0.01 s once startRecordingLine has been called. handleFollowers reads the nodes
 * newest-first through findPointOnTrail or findZippedPointOnTrail and createPointOnLine, then
 * moves each segment's rigidbody. During SegmentManager's rezip, its lerpOffset and segmentOffsets
 * shift the zipped lookups forward so segments behind a detached gap slide up to close it.
 */
using System.Collections.Generic;
using UnityEngine;

public class NetworkSegmentMover : MonoBehaviour
{
    /// <summary>
    /// Recorded nodes, oldest first; lookups count back from the last entry, the newest node.
    /// </summary>
    public List<FollowNode> followNodes;
    public float SEGMENT_LENGTH = 10f;
    public float SEGMENT_LENGTH_SECOND_BUS = 1f;
    /// <summary>
    /// Node spacing in world units: dropNode places each node exactly this far from the previous
    /// one, and trail distances are divided by it to pick a node index.
    /// </summary>
    private readonly float SAMPLE_DISTANCE = 1f;
    private float DEBUG_SECONDS = 100f;
    /// <summary>
    /// Distance from the bus to the newest node; lookups subtract it so points keep advancing
    /// between node drops.
    /// </summary>
    private float offset;
    private FollowNode prevNode;
    /// <summary>
    /// Pose captured by initialize: the rotation is used when a segment's front and back points
    /// coincide, the position when the trail is too short to reach a segment.
    /// </summary>
    private Quaternion defaultRotation;
    private Vector3 defaultPos;
    public System.Action<Vector3[]> onUpdatePositionCallback = segmentPositions => { };
    public float lerpOffset = 0;

    SegmentManager segmentManager;
    private Rigidbody rb;
    /// <summary>
    /// Reusable results: a segment's front lookup writes into the first entry and its back lookup
    /// into the second.
    /// </summary>
    FollowNode[] nodeCache;
    public bool isDead = false;
    public bool isPause = false;

    /// <summary>
    /// Gap state for the slot being placed, refreshed by updateSegmentPosition before both of its
    /// trail lookups read it.
    /// </summary>
    SegmentAnimateState segmentAnimateState;

    private void Awake()
    {
        // initialize reads rb, so these must be fetched before startRecordingLine runs.
        rb = GetComponent<Rigidbody>();
        segmentManager = GetComponent<SegmentManager>();

        followNodes = new List<FollowNode>();
    }

    private void Start()
    {
        startRecordingLine();
    }



    private void FixedUpdate()
    {
        if (isDead)
        {
            return;
        }
        handleFollowers();
        onUpdatePositionCallback?.Invoke(segmentManager.getSegmentPositions());
    }

    /// <summary>
    /// resetLine cancels the repeating dropNode, so this must be called again to resume recording.
    /// </summary>
    public void startRecordingLine()
    {
        initialize();
        InvokeRepeating("dropNode", 0f, 0.01f);
    }

    public void initialize()
    {
        followNodes = new List<FollowNode>();
        nodeCache = new FollowNode[] { new FollowNode(Vector3.zero, Vector3.up), new FollowNode(Vector3.zero, Vector3.up) };
        // The first prevNode is the bus itself, so the first real node drops once the bus has
        // moved SAMPLE_DISTANCE from where it started.
        prevNode = new FollowNode(rb.position, rb.rotation * Vector3.up);
        defaultRotation = transform.rotation;
        defaultPos = transform.position;
    }

    public void resetLine()
    {
        initialize();
        CancelInvoke();
    }

    private void handleFollowers()
    {
        offset = Vector3.Distance(transform.position, prevNode.Position);

        // Each attached car uses its list index as trail slot; detached cars are skipped but keep
        // their slot, so gaps stay open until the rezip shifts the followers.
        for (int i = 0; i < segmentManager.getTrainCount(); i++)
        {
            NetworkSegment train = segmentManager.getTrainAtIndex(i);
            if (segmentManager.isSegmentDetached(train))
            {
                continue;
            }
            // The back point is zipped only when the next car is attached; a detached neighbour's
            // slot is read from the unshifted trail.
            var useZippedPosition = !segmentManager.isSegmentDetached(i + 1);
            updateSegmentPosition(train.busSegment, i, useZippedPosition);
        }

        // The caboose takes slot segmentCount, right after the last car, which is also the last
        // entry of segmentOffsets.
        if (segmentManager.getSegment3() != null)
        {
            var useZippedPosition = !(segmentManager.isSegmentDetached(segmentManager.segmentCount - 1));
            updateSegmentPosition(segmentManager.getSegment3().busSegment, segmentManager.segmentCount, useZippedPosition);
        }
    }

    private void updateSegmentPosition(BusSegment segment, int nthSegment, bool useZippedPosition)
    {
        segmentAnimateState.updateState(segmentManager.segmentIndexToLerpOffset(nthSegment), segmentManager.lerpOffset);
        // Once lerpOffset has passed this slot's gap, the shift becomes whole slots: with a gap of
        // 20 and lerpOffset 21, nthSegment drops by 20/10 = 2 and the zipped lookups add nothing
        // more.
        if (segmentAnimateState.finishAnimate)
        {
            nthSegment = nthSegment - Mathf.CeilToInt(segmentManager.segmentIndexToLerpOffset(nthSegment)) / 10;
        }

        var useFrontBusPosition = findZippedPointOnTrail(segment.transform, nthSegment, nodeCache[0]);
        var useBackBusPosition = useZippedPosition ? findZippedPointOnTrail(segment.transform, nthSegment + 1, nodeCache[1]) : findPointOnTrail(segment.transform, nthSegment + 1, nodeCache[1]);

        // A zero direction cannot define a look rotation, so identical points fall back to
        // defaultRotation.
        bool haveSamePosition = useFrontBusPosition.Position == useBackBusPosition.Position;
        var direction = useFrontBusPosition.Position - useBackBusPosition.Position;
        var newRotation = haveSamePosition ? defaultRotation : Quaternion.LookRotation(direction, useFrontBusPosition.Up);

        segment.rb.MovePosition(useFrontBusPosition.Position);
        segment.rb.MoveRotation(newRotation);
    }

    /// <summary>
    /// Like findPointOnTrail, but during a rezip the slot and distance are pulled forward by
    /// lerpOffset capped at the gap; with a gap of 20 and lerpOffset 14 the slot drops by 14/10 = 1
    /// and the distance by 14 % 10 = 4, 14 units in all. The state was set for the segment's front
    /// slot and is reused for its back point.
    /// </summary>
    private FollowNode findZippedPointOnTrail(Transform segment, int nthSegment, FollowNode followNodeCache)
    {
        var lerpMultiplier = segmentManager.lerpOffset;
        var segLerpOffset = segmentManager.segmentIndexToLerpOffset(nthSegment);
        if (segmentAnimateState.shouldAnimate)
        {
            segmentAnimateState.segOffset = Mathf.Min(segmentAnimateState.segOffset, segmentManager.lerpOffset);
            var amount = Mathf.FloorToInt(segmentAnimateState.segOffset) / 10;
            nthSegment -= amount;
        }
        var segmentLength = nthSegment == 0 ? SEGMENT_LENGTH_SECOND_BUS : SEGMENT_LENGTH;
        var correct = nthSegment == 0 ? 0 : SEGMENT_LENGTH - SEGMENT_LENGTH_SECOND_BUS;
        // With the default lengths 10 and 1, slot 0 lies 1 unit back, slot 1 at 2*10 - 9 = 11 and
        // slot 2 at 21.
        var trailLength = (nthSegment + 1) * segmentLength - correct;
        if (segmentAnimateState.shouldAnimate)
        {
            trailLength -= segmentManager.lerpOffset % 10f;
        }
        var nodePointIndex = (int)(trailLength / SAMPLE_DISTANCE);
        if (followNodes.Count - 1 < nodePointIndex)
        {
            return followNodeCache.setValues(defaultPos, Vector3.up);
        }

        // For trailLength 11 and offset 0.3, nodePointIndex is 11 and the amount is 0 - 0.3 =
        // -0.3.
        var index = followNodes.Count - 1 - nodePointIndex;
        var nextNodeLength = SAMPLE_DISTANCE;
        var segmentNextNodeRatio = trailLength % nextNodeLength;
        var useLerpAmount = segmentNextNodeRatio / nextNodeLength;
        useLerpAmount -= offset / SAMPLE_DISTANCE;

        // Only index + 1 can leave the list, when nodePointIndex is 0 (a distance under one node);
        // the segment then keeps its current pose.
        if (index + 1 >= 0 && index + 1 < followNodes.Count)
        {
          return createPointOnLine(index, useLerpAmount, followNodeCache);
        }
        else
        {
          return followNodeCache.setValues(segment.position, segment.transform.up);
        }
    }

    /// <summary>
    /// Maps a slot to a trail point with no rezip shift; used for a back point whose neighbouring
    /// car is detached.
    /// </summary>
    private FollowNode findPointOnTrail(Transform segment, int nthSegment, FollowNode followNodeCache)
    {
        var segmentLength = nthSegment == 0 ? SEGMENT_LENGTH_SECOND_BUS : SEGMENT_LENGTH;
        var correct = nthSegment == 0 ? 0 : SEGMENT_LENGTH - SEGMENT_LENGTH_SECOND_BUS;
        var trailLength = (nthSegment + 1) * segmentLength - correct;
        var nodePointIndex = (int)(trailLength / SAMPLE_DISTANCE);
        if (followNodes.Count - 1 < nodePointIndex)
        {
            // this should never happen but just in case we send them to the safe side
            return followNodeCache.setValues(defaultPos, Vector3.up);
        }

        var index = followNodes.Count - 1 - nodePointIndex;
        var nextNodeLength = SAMPLE_DISTANCE;
        var segmentNextNodeRatio = trailLength % nextNodeLength;
        var useLerpAmount = segmentNextNodeRatio / nextNodeLength;
        useLerpAmount -= offset / SAMPLE_DISTANCE;

        if (index + 1 >= 0 && index + 1 < followNodes.Count)
        {
          return createPointOnLine(index, useLerpAmount, followNodeCache);
        }
        else
        {
          return followNodeCache.setValues(segment.position, segment.transform.up);
        }
    }

    /// <summary>
    /// A non-positive amount moves from node nodeIndex toward the newer node after it, a positive
    /// one toward the older node before it (itself at index 0). For -0.3 the position is
    /// LerpUnclamped(newer, node, 0.7), 0.3 of the way toward the newer node; the up vector always
    /// lerps toward the older node by the raw amount.
    /// </summary>
    private FollowNode createPointOnLine(int nodeIndex, float lerpAmount, FollowNode followNodeCache)
    {
        try
        {
            var useConnect = followNodes[nodeIndex + 1];
            var usePosition = followNodes[nodeIndex];
            var usePrev = nodeIndex == 0 ? followNodes[nodeIndex] : followNodes[nodeIndex - 1];
            var newPointPosition = lerpAmount <= 0 ? Vector3.LerpUnclamped(useConnect.Position, usePosition.Position, 1 + lerpAmount) : Vector3.LerpUnclamped(usePosition.Position, usePrev.Position, lerpAmount);
            var newPointUp = Vector3.LerpUnclamped(usePosition.Up, usePrev.Up, lerpAmount);

          return followNodeCache.setValues(newPointPosition, newPointUp);
        }
        catch
        {
            // On failure the index is logged and the cache is returned holding its previous
            // values.
            Debug.Log("index: " + nodeIndex + ". nodeCount: " + followNodes.Count);
            Debug.LogError("bus: " + gameObject.name);
        }
        return followNodeCache;
    }

  private void dropNode()
    {
        // A node is placed exactly SAMPLE_DISTANCE toward the bus rather than at it, keeping
        // spacing uniform; at most one node is added per call and any further distance stays in
        // offset.
        if ((offset >= SAMPLE_DISTANCE) || (prevNode == null))
        {
          Vector3 direction = (transform.position - prevNode.Position).normalized;
          Vector3 newPosition = prevNode.Position + direction * SAMPLE_DISTANCE;
          Quaternion worldSpaceRotation = transform.rotation;
          FollowNode node = new FollowNode(newPosition, worldSpaceRotation * Vector3.up);
          followNodes.Add(node);
          prevNode = node;

        }
        offset = Vector3.Distance(transform.position, prevNode.Position);
    }

    //TESTING
    private void debugRotation(Vector3 pos, Quaternion rot)
    {
        // Draws the rotation's forward, up and right axes as blue, yellow and red rays lasting
        // DEBUG_SECONDS.
        var forward = rot * Vector3.forward;
        var up = rot * Vector3.up;
        var right = rot * Vector3.right;
        Debug.DrawRay(pos, forward, Color.blue, DEBUG_SECONDS);
        Debug.DrawRay(pos, up, Color.yellow, DEBUG_SECONDS);
        Debug.DrawRay(pos, right, Color.red, DEBUG_SECONDS);
    }

    private void debugLine()
    {

        for (int i = 0; i < followNodes.Count - 1; i++)
        {
            var point1 = followNodes[i].Position;
            var point2 = followNodes[i + 1].Position;

            Debug.DrawLine(point1, point2, Color.green, 10);
        }
    }
}

/// <summary>
/// Classifies one slot during a rezip: with segOffset 0 neither flag is set, a gap lerpOffset has
/// not passed sets shouldAnimate, and one it has passed sets finishAnimate.
/// </summary>
public struct SegmentAnimateState
{
    bool shouldSkip;
    bool reachedTarget;
    public float segOffset;
    public bool shouldAnimate => shouldSkip && !reachedTarget;
    public bool finishAnimate => shouldSkip && reachedTarget;

    public void updateState(float segOffset, float lerpOffset)
    {
        this.segOffset = segOffset;
        shouldSkip = segOffset > 0;
        reachedTarget = lerpOffset > segOffset;
    }
}
