/*
 * Orbits a camera before a match starts. setTarget puts it beside the target and places a marker 9
 * units ahead and 5 units up by default. While toggled on, Update aims at the marker and circles
 * it around world up, so setTarget must come first.
 */
using UnityEngine;

public class MultiplayerPreStartCamera : MonoBehaviour
{

    bool isOn;

    public Vector3 point;
    GameObject go;

    public int distFromTarget = 9;
    public float rotationSpeed = 10;
    public float height = 5;

    void Update()
    {
        if (!isOn) return;
        transform.LookAt(go.transform);
        transform.RotateAround(point, Vector3.up, rotationSpeed * Time.deltaTime);
    }

    public void toggleOnOff(bool isOn)
    {
        this.isOn = isOn;
    }

    public void setTarget(Transform target)
    {
        transform.position = target.position + new Vector3(10, height - .5f, 0);
        go = new GameObject();
        point = target.position + target.transform.forward * distFromTarget + Vector3.up * height;
        go.transform.position = point;
    }
}
