/*
 * The single-player menu's camera, which glides between two viewpoints: the garage view of the
 * bus and the view behind the map menu.
 */
using UnityEngine;

public class SinglePlayerMenuCamera : MonoBehaviour
{
    public Transform busViewPoint;
    public Transform menuViewPoint;
    public float smoothSpeed = 5f;
    Transform target;

    public void busView()
    {
        target = busViewPoint;
    }

    public void menuView()
    {
        target = menuViewPoint;
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * smoothSpeed);
        transform.rotation = Quaternion.Slerp(transform.rotation, target.rotation, Time.deltaTime * smoothSpeed);
    }
}
