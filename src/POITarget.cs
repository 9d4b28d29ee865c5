/*
 * Places one minimap arrow for a target around a center, measured on the horizontal plane. The
 * arrow sits on the target within 140 units; beyond that it is pinned to a 140-unit circle around
 * the center and rotated toward the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class POITarget {
    private string key;
    public Transform target;
    public Transform center;
    public Image arrow;
    bool alwaysShow;

    private float maxRange = 140f;

    private Vector3 imageRotationOffset = new Vector3(0, 0, -90);
    private readonly float ARROW_Z_POSITION = 10f;

    public POITarget(string key, Image arrow, Transform target, Transform center, bool alwaysShow) {
        this.key = key;
        this.target = target;
        this.arrow = arrow;
        this.center = center;
        this.alwaysShow = alwaysShow;
        arrow.gameObject.name = "POI: " + key;
    }

    public void updateArrowWorldPosition() {
        var delta = vector3DeltaNoY(center.position, target.position);

        float distance = delta.magnitude;
        Vector3 pos = target.transform.position;
        bool isOutOfRange = distance > maxRange;

        if (isOutOfRange) {
            // With the center at the origin and a target at (300, 0, 400), the distance 500
            // exceeds 140, so the arrow goes to (84, y, 112).
            pos = clampIndicatorToUiBounds(delta);
        }
        // The height is fixed at 10 whatever the target's height.
        pos.y = ARROW_Z_POSITION;
        arrow.transform.position = pos;
        // Arrows not marked alwaysShow appear only while their target is out of range.
        arrow.gameObject.SetActive(alwaysShow || isOutOfRange);
    }

    private Vector3 clampIndicatorToUiBounds(Vector3 delta) {
        var direction = delta.normalized;
        Vector3 rotationEulerAngles = Quaternion.LookRotation(Vector3.down, direction).eulerAngles;
        rotationEulerAngles += imageRotationOffset;
        arrow.transform.rotation = Quaternion.Euler(rotationEulerAngles);

        return center.position + direction * maxRange;
    }


    // Helper Methods

    // Subtract the vectors but remove the Y from the result
    private Vector3 vector3DeltaNoY(Vector3 a, Vector3 b) {
        a.y = 0;
        b.y = 0;
        return b - a;
    }

}
