/*
 * Holds a camera a fixed height above an assigned target and points it at that target.
 * assignTarget snaps it into place, and lerpFollow, called from elsewhere, eases it there.
 * lerpFollow needs a target that has not been cleared.
 */
using UnityEngine;

public class MiniMapCamera : MonoBehaviour
{

    public int height;
    Transform target;

    public void lerpFollow()
    {
        Vector3 targetPos = this.target.position + new Vector3(0, height, 0);
        transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * 10);
        transform.LookAt(target);
    }

    public void assignTarget(Transform target)
    {
        this.target = target;
        transform.position = target.position + new Vector3(0, height, 0);
    }

    public void removeTarget() {
        this.target = null;
    }
}
