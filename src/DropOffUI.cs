/*
 * Turns this object each frame to face the main camera horizontally, and skips frames with no main
 * camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropOffUI : MonoBehaviour
{
    void Update()
    {
        if(Camera.main == null)
        {
            return;
        }
        Vector3 diff = Camera.main.transform.position - transform.position;
        // Keeping only the height difference puts the look target at the camera's position lowered
        // to this object's height, so the object never tilts.
        diff.x = diff.z = 0;
        transform.LookAt(Camera.main.transform.position - diff);
        transform.Rotate(0.0f, 180.0f, 0.0f);
    }

}
