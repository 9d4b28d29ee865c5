/*
 * Runs the minimap as a single instance reached through the static script field. It instantiates a
 * following camera, keeps arrow markers in a child POITracker, and keeps one line-and-icon tracker
 * per player id. startTracking must set the followed player first: queued players wait for it,
 * addPOI centers on it, and Update works only while it exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour {
    public static MiniMap script;
    public LineRenderer lineRendererPrefab;
    public GameObject miniMapCameraPrefab;
    public Image playerImagePrefab;
    private MiniMapCamera miniMapCamera;
    private POITracker poiTracker;
    private MiniMapTarget player;
    Dictionary<string, SegmentTracker> segmentTrackers;


    // Use this for initialization
    void Awake() {
        script = this;
        segmentTrackers = new Dictionary<string, SegmentTracker>();
        poiTracker = GetComponentInChildren<POITracker>();
        miniMapCamera = Instantiate(miniMapCameraPrefab).GetComponent<MiniMapCamera>();
    }

    void OnDestroy() {
        // Clearing the static reference stops other code from reaching a destroyed instance.
        script = null;
    }

    // Update is called once per frame
    void Update() {
        if (player == null || player.target == null) {
            return;
        }

        poiTracker.updateArrowPositions();
        miniMapCamera.lerpFollow();
    }

    public void startTracking(MiniMapTarget miniMapTarget) {
        player = miniMapTarget;
        miniMapCamera.assignTarget(miniMapTarget.target);
    }

    public void removePlayerAndAllPOI() {
        // we only removePlayer if we had actually assigned it
        if (player != null) {
            // Removes the tracked player's own arrow and trail, then drops the camera target.
            removePlayer(player.id);
            player = null;
            miniMapCamera.removeTarget();
        }
        poiTracker.removeAll();
    }

    public void addPlayerToMiniMap(MiniMapTarget miniMapTarget) {
        // Adding waits until a tracked player exists, so players reported before startTracking are
        // not lost.
        StartCoroutine(queuePlayerToAdd(miniMapTarget));
    }

    // adding segment tracking for players
    public void removePlayer(string id) {
        removePOI(id);
        removeSegmentTracker(id);
    }

    // Point of Interest:
    public void addPOI(GameObject poi, Color color, string key, PoiName poiName) {
        MiniMapTarget miniMapTarget = new MiniMapTarget(poi.transform, color, key);
        // Uses the tracked player's transform as the arrow center, so player must already be set.
        poiTracker.addPOI(miniMapTarget, player.target, poiName);
    }

    public void removePOI(string key) {
        poiTracker.removeTargetById(key);
    }

    private IEnumerator queuePlayerToAdd(MiniMapTarget miniMapTarget) {
        yield return new WaitUntil(() => player != null);
        addPlayer(miniMapTarget);
    }

    // ends the given line renderer, and removes from list
    private void removeSegmentTracker(string id) {
        if (segmentTrackers.ContainsKey(id)) {
            SegmentTracker segmentTracker = segmentTrackers[id];
            Destroy(segmentTracker.lineRenderer.gameObject);
            Destroy(segmentTracker.playerImage.gameObject);
            segmentTrackers.Remove(id);
        }
    }

    private void addPlayer(MiniMapTarget miniMapTarget) {

        if (segmentTrackers.ContainsKey(miniMapTarget.id)) {
            // A duplicate id is ignored and the first tracker is kept.
            Debug.Log(miniMapTarget.id + " already exists");
            return;
        }

        SegmentTracker tracker = segmentTracker(miniMapTarget);
        segmentTrackers.Add(miniMapTarget.id, tracker);

        // Replaces any earlier callback on the mover, so its position updates now drive this
        // trail.
        miniMapTarget.mover.onUpdatePositionCallback = tracker.updateLinePosition;

        // The local player gets no arrow, and remote players' arrows are centered on the minimap
        // camera.
        if (!miniMapTarget.isLocalPlayer) {
            poiTracker.addPOI(miniMapTarget, miniMapCamera.transform, PoiName.PLAYER);
        }
    }

    private SegmentTracker segmentTracker(MiniMapTarget miniMapTarget) {

        LineRenderer lineRenderer = Instantiate(lineRendererPrefab).GetComponent<LineRenderer>();
        // The icon is parented under the POI tracker, while the line renderer is left at the scene
        // root.
        Image playerImage = Instantiate(playerImagePrefab, poiTracker.transform).GetComponent<Image>();

        lineRenderer.gameObject.SetActive(true);
        playerImage.gameObject.SetActive(true);

        return new SegmentTracker(miniMapTarget, lineRenderer, playerImage);
    }
}
