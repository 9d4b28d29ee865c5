/*
 * Keeps per-vehicle tuning as an asset that NetworkDrive reads every frame for speed limits, motor
 * and steering strength, grip, drag, suspension and air control.
 */
using UnityEngine;

// Config File
[CreateAssetMenu(fileName = "NetworkDriveConfig", menuName = "NetworkDriveConfig")]
public class NetworkDriveConfig : ScriptableObject
{
    public bool isController;

    [Header("Drag Settings")]
    [Range(0.8f, 1f)] public float xDrag; // xDrag = Grip
    [Range(0.8f, 1f)] public float xDriftDrag; // When drifting and its partially grounded (Less driftable)
    [Range(0.8f, 1f)] public float yDrag;
    [Range(0.8f, 1f)] public float zDrag;

    public bool airControl = true;
    public bool airCorrect = true;
    public float airCorrectMultiplier = 15f;

    public bool airBoost = true;

    [Header("Motor and Steering Settings")]
    public float maxSpeed = 100f;
    public float minSpeed = 10f;
    public float maxMotor = 50f;
    public float maxSteering = 90f;
    /// <summary>
    /// The ground slope, in degrees, at which gripFactor reaches zero.
    /// </summary>
    public float maxVerticalAngle = 90f;

    [Header("Aerial Settings")]
    public float airRollForce = 10f;
    

    [Header("Wheel Suspension Settings")]
    [Range(1f, 10f)] public float wheelSpringStrength = 10f; // this is multiplied by the rigidbody mass for final strength
    [Range(0f, 1f)] public float wheelDamperStrength = 1f;

    // Drag settings
    public float fullDrag = 6f;
    public float partialDrag = 4f;
    public float aerialDrag = 2f;
    public float angVelClamp = 2f;
    /// <summary>
    /// A velocity change pressed downward each fixed step while fully grounded, scaled by
    /// velocityFactor.
    /// </summary>
    public float downForce = 0.1f;

    [Header("Start Settings")]
    public float startSpeed = 30f;
}
