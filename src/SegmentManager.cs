/*
 * Owns the chain of trailing cars behind a player plus a final caboose piece, segment3, and
 * spawns, detaches and re-closes them. Cars are added one at a time by coroutines, each attached
 * to the end of the car before it, and collisions between the bus and its pieces are toggled
 * through toggleSegmentInteract. Detach requests go out as Photon RPCs to all clients, and only
 * the client whose player id matches acts on them. Four seconds after a detach, rezipSegments
 * fills segmentOffsets and rezipAnimation raises lerpOffset, which NetworkSegmentMover reads to
 * slide followers forward; detached cars are then removed.
 */
using Photon.Pun;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using Helpers;

public class SegmentManager: MonoBehaviourPun
{
    /// <summary>
    /// Cars ordered from the bus backward; detached cars stay in place, keeping later indices
    /// stable, until clearDetachedSegments removes them.
    /// </summary>
    private List<NetworkSegment> trainCars;
    public NetworkSegment getSegment3() { return segment3; }
    public int getTrainCount() { return trainCars.Count; }
    public int segmentCount => trainCars.Count;

    public GameObject lastEndPoint;
    /// <summary>
    /// Where the next car spawns: the bus itself with no cars, otherwise the last car.
    /// </summary>
    private Transform caboose;
    private NetworkSegment segment3; //caboose segment for back of bus 
    private NetworkPlayer player;

    public System.Action<string, int> onKillSegmentCallback = (actorId, segmentsDestroyed) => { };

    public BusPrefabs busPrefabs;
    private BusPrefab segmentPrefabs;

    public BusEvents events;

    private int segToKill = 3;
    /// <summary>
    /// Rezip progress in trail units, raised from 0 to the largest segmentOffsets entry and reset
    /// to 0 when detached cars are cleared.
    /// </summary>
    public float lerpOffset = 0;
    public float lerpOffset2 = 0;
    /// <summary>
    /// Per slot, 10 times the number of detached cars at or before it, plus one entry for segment3.
    /// </summary>
    public float[] segmentOffsets;
    /// <summary>
    /// Running rezip, kept so a new rezip can stop it first.
    /// </summary>
    IEnumerator contractAnimation;

    private void Awake()
    {
        player = GetComponent<NetworkPlayer>();
        trainCars = new List<NetworkSegment>();
        caboose = transform;
    }

    private void OnDestroy()
    {
        // destroyAllSegments empties trainCars, so the network branch below runs only when no
        // segment3 exists.
        if (segment3)
        {
            destroyAllSegments();
            Destroy(segment3.gameObject);
        }
        if (photonView && trainCars != null && trainCars.Count > 0 && photonView.Owner != null) //concerned about this disconnect null error
        {
            loseAllSegments();
        }
    }

    int nextSegToKill()
    {
        // Picks a random index from 1 upward, never the first car, retrying up to 1000 times; if
        // all hit detached cars the last pick is logged and still returned.
        var segIndex = Random.Range(1, segmentCount);
        var count = 0;
        while (isSegmentDetached(segIndex) && count < 1000)
        {
            segIndex = Random.Range(1, segmentCount);
            count += 1;
        }
        if (count >= 1000)
        {
            Debug.Log("oops. segIndex: " + segIndex + ". segmentCount: " + segmentCount);
        }
        return segIndex;
    }

    public void endGrowingSegments()
    {
        // Stops every coroutine here, including car growth and a running rezip, and cancels
        // scheduled rezipSegments calls.
        StopAllCoroutines();
        CancelInvoke();
    }

    public Vector3[] getSegmentPositions()
    {
        // Attached cars only, in list order; segment3 is not included.
        return trainCars.Where(segment => !isSegmentDetached(segment)).Select(segment => segment.transform.position).ToArray();
    }

    public void loseAllSegments()
    {
        // The bus stops colliding with segment3 even when there are no cars to lose.
        if (segment3)
        {
            toggleSegmentInteract(segment3.gameObject, false);
        }

        if (trainCars.Count == 0)
        {
            return;
        }

        //send RPC to all players implying that this player has lost his segments
      if (photonView)
      {
        photonView.RPC("lostAllSegmentsRPC", RpcTarget.All, player.playerId);
      }
    }

    public void detachSegmentsAt(List<NetworkSegment> segments, string actorId)
    {
        // Segments are sent as list indices; one not in the list becomes -1, which detachSegmentAt
        // ignores.
        var index = 0;
        var ids = segments.Aggregate(new int[segments.Count], (acc, curr) =>
        {
            acc[index] = trainCars.IndexOf(curr);
            index += 1;
            return acc;
        });

        if (PhotonNetwork.OfflineMode)
        {
            actorId = "local-player";
        }

        if (photonView)
        {
            photonView.RPC("detachSegmentAtRpc", RpcTarget.All, ids, player.playerId, actorId);
        }
    }

    public void detachFromSegment(NetworkSegment segment, string actorId)
    {
        var index = trainCars.IndexOf(segment);

        if (PhotonNetwork.OfflineMode)
        {
            actorId = "local-player";
        }

        if (photonView)
        {
            // detachSegment removes this car and up to RAMP_KILL_X_SEGMENTS cars behind it.
            photonView.RPC("detachSegment", RpcTarget.All, index, MultiplayerConfig.RAMP_KILL_X_SEGMENTS, player.playerId, actorId, MultiplayerConfig.DESTROY_DETACH_SEGMENTS_AFTER_SEC);
        }
    }

    private void destroyAllSegments()
    {
        endGrowingSegments();

        // Loops over a copy because removing from a List while enumerating it throws.
        foreach (NetworkSegment segment in trainCars.ToArray())
        {
            segment.detach(MultiplayerConfig.DESTROY_DETACH_SEGMENTS_AFTER_SEC);
            trainCars.Remove(segment);
        }
    }

    public void resetAllSegments()
    {
        // Requires segment3, which is moved back to the bus, re-attached to lastEndPoint and set
        // not to collide with the bus.
        destroyAllSegments();

        caboose = transform;
        segment3.transform.position = caboose.position;
        segment3.transform.rotation = caboose.rotation;
        segment3.busSegment.attachFront = lastEndPoint;
        toggleSegmentInteract(segment3.gameObject, false);
        StartCoroutine(segment3.busSegment.attachFrontBone());
    }

    [PunRPC]
    public void lostAllSegmentsRPC(string victimPlayerId)
    {
        // Runs on every client; only the victim's copy proceeds, and only if it still has cars.
        if (trainCars.Count <= 0 || player.playerId != victimPlayerId) { return; }

        StopAllCoroutines();

        // The count is taken once because each pass removes the current first car; the callback
        // then gets 0 remaining and the number lost.
        var trainCarLength = trainCars.Count;
        for (int i = 0; i < trainCarLength; i++)
        {
            trainCars[0].detach(MultiplayerConfig.DESTROY_DETACH_SEGMENTS_AFTER_SEC);
            trainCars.RemoveAt(0);
        }

        events.onLoseSegmentCallback(segmentCount, trainCarLength);
        // The next car will spawn at the bus.
        caboose = transform;

    }

    [PunRPC]
    public void detachSegmentAtRpc(int[] ids, string victimPlayerId, string actorPlayerId)
    {
        if (player.playerId != victimPlayerId) { return; }

        if (Debug.isDebugBuild) { LogHelper.serializeIntArray(ids.ToArray()); }

        foreach (var segId in ids)
        {
            detachSegmentAt(segId);
        }

        // The loss reported is ids.Length, including ids that were out of range or already
        // detached.
        events.onLoseSegmentCallback(trainCars.Count(segment => !isSegmentDetached(segment)), ids.Length);
        onKillSegmentCallback(actorPlayerId, ids.Length);

        Invoke("rezipSegments", 4f);
    }

  public void detachSegmentAt(int index)
    {
        // Out-of-range, missing or already detached cars are ignored.
        if (index < 0 || trainCars.Count <= index) { return; }

        var train = trainCars[index];
        if (train == null || train.detached) { return; }

        train.gameObject.name = "removed-segment";
        train.detach(MultiplayerConfig.DESTROY_DETACH_SEGMENTS_AFTER_SEC);
        train.busSegment.reclaimBone();

        var nextSegmentIndex = index + 1;
        // Skips detached cars; past the list end getTrainAtIndex yields segment3, so nextSegment
        // is the next attached car or the caboose.
        while (isSegmentDetached(nextSegmentIndex)) { nextSegmentIndex += 1; }
        var nextSegment = getTrainAtIndex(nextSegmentIndex);
        nextSegment.gameObject.name = "n_segmentToMoveUp";

        var busSegment = nextSegment.busSegment;
        busSegment.reclaimBone();
        // Only a car still in the list is re-attached, to the nearest attached car before the
        // removed one or to lastEndPoint; segment3 only has its bone reclaimed.
        var hasNextSegment = nextSegmentIndex < segmentCount;
        if (hasNextSegment)
        {
            busSegment.attachFront = frontAttachmentForIndex(index);
            busSegment.StartCoroutine(busSegment.attachFrontBone());
        }
    }

    private void clearDetachedSegments()
    {
        // With lerpOffset 0 the mover caps every slot's shift at 0, so the stale segmentOffsets
        // left after removal move nothing.
        lerpOffset = 0;
        for (int i = trainCars.Count - 1; i >= 0; i--) //if we just remove the last segment there's no risk of messing anything up
        {
            if (isSegmentDetached(i))
            {
                trainCars.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Example: cars [attached, detached, attached, detached, attached] give [0, 10, 10, 20, 20]
    /// and 20 for segment3, so each follower moves 10 units per detached car ahead of it.
    /// </summary>
    private void rezipSegments()
    {
        var detachedCount = 0;
        segmentOffsets = new float[trainCars.Count + 1];
        for (int i = 0; i < trainCars.Count; i++)
        {
            if (isSegmentDetached(i))
            {
                detachedCount += 1;
            }

            segmentOffsets[i] = detachedCount * 10;
        }
        segmentOffsets[trainCars.Count] = detachedCount * 10;
        // Restarting means lerpOffset climbs again from 0 against the new offsets.
        if (contractAnimation != null)
        {
            StopCoroutine(contractAnimation);
        }
        contractAnimation = rezipAnimation();
        StartCoroutine(contractAnimation);
    }

    public bool isSegmentDetached(int nthSegment)
    {
        if (nthSegment < 0 || nthSegment >= segmentCount) { return false; }
        return isSegmentDetached(trainCars[nthSegment]);
    }

    public bool isSegmentDetached(NetworkSegment segment)
    {
        return segment.detached;
    }

    public float segmentIndexToLerpOffset(int nthSegment)
    {
        // A slot past the table, or no rezip yet, gives 0; a negative slot is caught, logged and
        // also gives 0.
        if (segmentOffsets == null || nthSegment >= segmentOffsets.Length) { return 0; }
        try
        {
            return segmentOffsets[nthSegment];
        }
        catch
        {
            Debug.Log( nthSegment );
        }
        return 0;
    }

    private IEnumerator rezipAnimation()
    {
        var target = segmentOffsets.Max();
        // Offsets are cumulative, so the target is the total gap; without a positive REZIP_SPEED
        // the speed is the target per second, about one second in all, and a target of 0 skips the
        // loop.
        var lerpMultiplier = MultiplayerConfig.REZIP_SPEED > 0 ? MultiplayerConfig.REZIP_SPEED : (int)target;
        lerpOffset = 0;
        while (lerpOffset < target)
        {
            lerpOffset += Time.fixedDeltaTime * lerpMultiplier;
            yield return new WaitForFixedUpdate();
        }
        // Gaps are removed only once the target is reached; then the bus stops colliding with the
        // first car, or with segment3 if none remain.
        clearDetachedSegments();
        var isEmpty = trainCars.Count == 0;
        caboose = isEmpty ? transform : trainCars[trainCars.Count - 1].transform;
        if (isEmpty)
        {
          toggleSegmentInteract(segment3.gameObject, false);
        }
        else
        {
          toggleSegmentInteract(getTrainAtIndex(0).gameObject, false);
        }

    }

    GameObject frontAttachmentForIndex(int index)
    {
        if (index == 0)
        {
            return lastEndPoint;
        }
        var detachedCount = 1;
        // For index 3 with cars 2 and 1 detached, detachedCount ends at 3 and car 0's end is used;
        // if car 0 is detached too it reaches 4, above the index, so lastEndPoint is used.
        while (isSegmentDetached(index - detachedCount)) { detachedCount += 1; }

        if (index < detachedCount) { return lastEndPoint; }

        var frontSegment = getTrainAtIndex(index - detachedCount);
        return frontSegment.busSegment.end;
    }
    [PunRPC]
    public void detachSegment(int segmentId, int carCount, string victimPlayerId, string actorPlayerId, float secondsToDestroy)
    {
        // Ignored on non-victim clients and for an index past the list.
        if (trainCars.Count <= segmentId || player.playerId != victimPlayerId)
        {
            return;
        }

        StopAllCoroutines(); //stop a potential detach animation when a hero happens to detach a new segment before all segments have reset their positions, avoiding graphical bugs/errors

        // With 10 cars, segmentId 2 and carCount 3, endIndex is min(9, 5) = 5, so cars 5, 4, 3 and
        // 2 go, back to front, and 4 is reported.
        var endIndex = Mathf.Min(segmentCount - 1, (carCount + segmentId));
        for (int i = endIndex; i >= segmentId; i--)
        {
            detachSegmentAt(i);
        }

        var segmentsDetached = endIndex - segmentId + 1;
        events.onLoseSegmentCallback(trainCars.Count(segment => !isSegmentDetached(segment)), segmentsDetached);
        onKillSegmentCallback(actorPlayerId, segmentsDetached);

        var isEmpty = trainCars.Count == 0;
        caboose = isEmpty ? transform : trainCars[trainCars.Count - 1].transform;
        if (isEmpty)
        {
            toggleSegmentInteract( segment3.gameObject, false);
        }

        Invoke("rezipSegments", 4);
    }

    public NetworkSegment getTrainAtIndex(int i)
    {
        // Any index past the last car yields segment3, letting callers treat the caboose as slot
        // segmentCount.
        if (trainCars.Count - 1 < i)
        {
            return segment3;
        }
        return trainCars[i];
    }

    public void createXSegments(int x)
    {
        StartCoroutine(addXCars(x));
    }

    public void createXSegments(int x, Material mat)
    {
        StartCoroutine(addXCarsChangeMat(x, mat));
    }

    IEnumerator addXCars(int size)
    {
        // Each car waits until the previous one has finished growing.
        for (int i = 0; i < size; i++)
        {
            yield return StartCoroutine(createBusFollower(null));
        }
    }

    IEnumerator addXCarsChangeMat(int size, Material mat)
    {
        for (int i = 0; i < size; i++)
        {
            yield return StartCoroutine(createBusFollower(mat));
        }
    }

  IEnumerator createBusFollower(Material mat)
    {
        // Needs spawnSegment3 to have run, since it sets segmentPrefabs and segment3.
        GameObject car = Instantiate(segmentPrefabs.segment2, caboose.position, caboose.rotation);
        BusSegment busSegment = car.GetComponent<BusSegment>();
        NetworkSegment segment = car.GetComponent<NetworkSegment>();
        segment.id = trainCars.Count;
        segment.assignSegmentManager(this);
        if (mat)
        {
             segment.applyDynamicMaterial(mat);
        }
     

        // For the first car the bus ignores the car and starts colliding with segment3.
        if (getTrainCount() == 0)
        {
            toggleSegmentInteract( busSegment.gameObject, false);
            toggleSegmentInteract(segment3.gameObject, true );
            segment3.GetComponent<BusSegment>().reclaimBone(); //fixes a bug where the attachFront of the new segment3 jumps from starting point to back bone
        }
        var animation = growBusAnim(car.transform);
        caboose = car.transform;
        // Read before the Add below, so the car attaches to the previous last car or, if first, to
        // lastEndPoint.
        var attachFront = getTrainCount() > 0 ? getTrainAtIndex(getTrainCount() - 1).busSegment.end : lastEndPoint;
        busSegment.attachFront = attachFront;
        trainCars.Add(segment);
        events.onAddSegmentCallback(segmentCount);
        yield return StartCoroutine(animation);
        car.transform.localScale = new Vector3(1, 1, 1);
    }

    public void spawnSegment3(Material mat)
    {
        spawnSegment3().applyDynamicMaterial(mat);
    }

  public NetworkSegment spawnSegment3()
    {
        // Prefab set chosen by the Bus component's type; createBusFollower reuses it.
        segmentPrefabs = busPrefabs.getBusPrefab(GetComponent<Bus>().type);
        GameObject car3 = Instantiate(segmentPrefabs.segment3, caboose.position, caboose.rotation);
        segment3 = car3.GetComponent<NetworkSegment>();
        segment3.busSegment.attachFront = lastEndPoint;
        NetworkSegment networkSegment = car3.GetComponent<NetworkSegment>();
        toggleSegmentInteract(networkSegment.gameObject, false);
        return networkSegment; //need to keep reference for destroying when network bus is reset
    }

    void toggleSegmentInteract(GameObject segment, bool isInteract)
    {
        // Pairs every collider under this bus with every collider under the segment; false makes
        // physics ignore those pairs, true restores them.
        Collider[] myColliders = GetComponentsInChildren<Collider>();
        Collider[] segmentColliders = segment.GetComponentsInChildren<Collider>();

        foreach (Collider myCollider in myColliders)
        {
            foreach (Collider segmentCollider in segmentColliders)
            {
                Physics.IgnoreCollision(myCollider, segmentCollider, !isInteract);
            }
        }
    }

  IEnumerator growBusAnim(Transform bus)
  {
    bus.localScale = new Vector3(1, 1, 0);

    // Grows along z at SEGMENT_GROW_SPEED_MULTIPLIER per second, one step per frame, then snaps to
    // 1 since the last step can overshoot.
    while (bus.localScale.z < 1)
    {
      bus.localScale += new Vector3(0, 0, 1) * Time.deltaTime * MultiplayerConfig.SEGMENT_GROW_SPEED_MULTIPLIER;
      yield return new WaitForEndOfFrame();
    }
    bus.localScale = new Vector3(1, 1, 1);
  }
}
