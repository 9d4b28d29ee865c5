/*
 * Camera that trails a target. Its position eases toward the target each frame, and its yaw
 * follows the target's yaw plus the yaw difference it started with, smoothed by SmoothDampAngle
 * and then a slerp.
 */
using UnityEngine;

public class CameraMenu1 : MonoBehaviour
{
    public Transform target;
    public Vector3 reference;
    public float smoothRot; 
    public float smoothPos;
    private float offset;

    void Start()
    {
        // Example: a starting yaw of 30 with the target at 0 gives an offset of 30, so when the
        // target faces 90 the camera turns toward 120.
        offset = transform.eulerAngles.y;
    }

    void LateUpdate(){
        
        transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * smoothPos);
        
        Quaternion rotation = Quaternion.Euler(transform.eulerAngles.x, target.eulerAngles.y + offset,
             transform.eulerAngles.z);
        
        Vector3 final = transform.eulerAngles;

        final.x = Mathf.SmoothDampAngle(final.x, rotation.eulerAngles.x, ref reference.x, 1f);
        final.y = Mathf.SmoothDampAngle(final.y, rotation.eulerAngles.y, ref reference.y, 1f);
        final.z = Mathf.SmoothDampAngle(final.z, rotation.eulerAngles.z, ref reference.z, 1f);

        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(final), Time.deltaTime * 10);    
    }
}
