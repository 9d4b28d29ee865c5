/*
 * Builds the bus's two axles from child WheelColliders found by name when the object wakes, so
 * NetworkDrive can read wheels.axles.
 */
using UnityEngine;

/// <summary>
/// This script just sets up the wheels array
/// </summary>
public class BusWheels : MonoBehaviour
{
    public Axle[] axles;

    void Awake()
    {
        // Both axles are powered and only the front one steers. A missing child name makes Find
        // return null, and GetComponent then throws.
        Axle BL = axle("BL", "BR", true, false);
        Axle FL = axle("FL", "FR", true, true);

        // The rear axle is listed first, so any loop over the array treats the front axle last.
        axles = new Axle[] { BL, FL };

    }

    Axle axle(string leftName, string rightName, bool motor, bool steering)
    {
        WheelCollider left = transform.Find(leftName).GetComponent<WheelCollider>();
        WheelCollider right = transform.Find(rightName).GetComponent<WheelCollider>();

        return new Axle(left, right, motor, steering);
    }

}

/// <summary>
/// Pairs the left and right wheels of one axle with flags that tell NetworkDrive whether to push
/// and steer through them.
/// </summary>
[System.Serializable]
public class Axle
{
    public WheelCollider leftWheel;
    public WheelCollider rightWheel;

    public bool motor;
    public bool steering;

    public Axle(WheelCollider left, WheelCollider right, bool motor, bool steering)
    {
        leftWheel = left;
        rightWheel = right;
        this.motor = motor;
        this.steering = steering;
    }

}
