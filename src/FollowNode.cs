/*
 * Holds a position and an up vector; setValues overwrites both in place and returns the same node,
 * so one instance can be reused.
 */
using UnityEngine;

public class FollowNode {
    public Vector3 Position { get; set; }
    public Vector3 Up { get; set; }

    public FollowNode(Vector3 position, Vector3 up) {
        Position = position;
        Up = up;
    }

    public FollowNode setValues(Vector3 position, Vector3 up) {
        Position = position;
        Up = up;
        return this;
    }
}
