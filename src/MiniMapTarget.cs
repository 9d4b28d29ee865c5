/*
 * Holds a minimap target's transform, color and id, plus the segment mover and local-player flag
 * for players.
 */
using UnityEngine;

public class MiniMapTarget {
    public Transform target;
    public Color color;
    public string id;
    public NetworkSegmentMover mover;
    public bool isLocalPlayer;

    // tracking players on mini-map
    public MiniMapTarget(Transform target, Color color, string id, NetworkSegmentMover mover, bool isLocalPlayer = false) {
        this.target = target;
        this.color = color;
        this.id = id;
        this.mover = mover;
        this.isLocalPlayer = isLocalPlayer;
    }

    // Tracking POI on mini-map, no need for NetworkSegmentMove
    public MiniMapTarget(Transform target, Color color, string id) {
        this.target = target;
        this.color = color;
        this.id = id;
    }
}
