/*
 * Raises the water in relative steps and can drain it back to its Start position at 10 units a
 * second, then calls a callback. While a drain runs, height steps are ignored. resetState cancels
 * any drain and jumps straight back.
 */
using UnityEngine;
using System.Collections;

public class CaveWater : MonoBehaviour
{
    public bool isResetting;
    Vector3 startPos;

    void Start() {
        startPos = transform.position;
    }

    public void setWaterHeight(float distance) {
        if (isResetting)
            return;
        transform.position = transform.position + Vector3.up * distance;
    }

    public void resetState() {
        StopAllCoroutines();
        isResetting = false;
        transform.position = startPos;
    }

    public void drainWater(System.Action callback) {
        StopAllCoroutines();
        StartCoroutine(animateDrain(callback));
    }

    IEnumerator animateDrain(System.Action callback) {
        isResetting = true;
        // Moves until within 1 unit, then snaps, so the callback runs once the water is within 1
        // unit of the start.
        while (Mathf.Abs(transform.position.y - startPos.y) > 1f) {
            transform.position = Vector3.MoveTowards(transform.position, startPos, 10f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        transform.position = startPos;
        isResetting = false;
        callback();
    }
}
