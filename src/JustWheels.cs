/*
 * Keeps the visible wheels in step with the physics wheels. Start needs a Rigidbody and a child
 * named "COM", whose local position becomes the center of mass. Every frame, each axle's left and
 * right WheelCollider pose is copied to that collider's first child.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class JustWheels : MonoBehaviour
{
    public List<Axle> axleInfos;
    public Transform COM;
    Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        this.rb = GetComponent<Rigidbody>();
        this.COM = transform.Find("COM");
        // Moving the center of mass changes how the body tips and turns.
        this.rb.centerOfMass = COM.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        applyMotorAndSteering();
    }

    private void applyMotorAndSteering()
    {
        foreach (var axleInfo in axleInfos)
        {
            applyLocalPositionToVisuals(axleInfo.leftWheel);
            applyLocalPositionToVisuals(axleInfo.rightWheel);
        }
    }

    // finds the corresponding visual wheel
    // correctly applies the transform
    private void applyLocalPositionToVisuals(WheelCollider collider)
    {
        // Colliders without a child have no visual wheel to move.
        if (collider.transform.childCount == 0)
        {
            return;
        }

        Transform visualWheel = collider.transform.GetChild(0);

        Vector3 position;
        Quaternion rotation;
        // World pose already includes suspension travel, steering and spin.
        collider.GetWorldPose(out position, out rotation);

        visualWheel.transform.position = position;
        visualWheel.transform.rotation = rotation;
    }
}
