/*
 * Holds the live driving values that NetworkDrive reads and writes each frame, along with the
 * Rewired player that feeds them. usePlayerInput turns the raw axes into motor, steering, air-roll
 * and drift values. checkGroundedness derives the three grounding states from the four wheel flags
 * that NetworkDrive fills during its force pass.
 */
using UnityEngine;
using Rewired;

[System.Serializable]
public class NetworkDriveState
{
    public bool isFullyGrounded = false;
    public bool isPartiallyGrounded = false;
    public bool isAerial = false;

    /// <summary>
    /// Indices 0 and 1 are the steering axle's left and right wheels, and 2 and 3 are the motor
    /// axle's.
    /// </summary>
    public bool[] groundedWheels;

    public float currentMotor = 0f;
    public float currentSteering = 0f;
    public float visualSteering = 0f;
    public float velocityFactor = 0f;
    public float str = 0f;
    public float targetDrag = 0f;

    public float targetACM = 0f;
    public float currentACM = 0f;
    public float resetRate = 0f;

    public Vector3 localVel;
    public float currentSpeed = 0f;

    public float gripFactor;

    public bool tokyoDrift = false;
    public Vector3 airRoll;

    Rewired.Player player;

    // Animation state vectors
    public Vector2 animatedInput = new Vector2();


    public NetworkDriveState(int playerNumber = 0)
    {
        groundedWheels = new bool[4];

        player = ReInput.players.GetPlayer(playerNumber);
    }

    public void checkGroundedness()
    {
        // Full grounding needs all four flags, while partial grounding needs any one. Aerial is
        // simply the opposite of partial.
        isFullyGrounded = groundedWheels[0] && groundedWheels[1] && groundedWheels[2] && groundedWheels[3];
        isPartiallyGrounded = (groundedWheels[0] || groundedWheels[1] || groundedWheels[2] || groundedWheels[3]);
        isAerial = !isPartiallyGrounded;
    }

    // Use Player/AI details here
    public void usePlayerInput(NetworkDriveConfig config)
    {
        currentSteering = Mathf.Clamp(player.GetAxisRaw("Turn"), -1f, 1f);
        float motorInput = player.GetAxisRaw("Acceleration");

        // Smoothed axes are used for air roll, while the raw Turn axis feeds ground steering and
        // air yaw.
        float airRollXNotVec3 = player.GetAxis("AirRollX");
        float airRollZ = player.GetAxis("AirRollZ");

        airRoll.x = -Mathf.Clamp(airRollXNotVec3, -1f, 1f);
        airRoll.y = Mathf.Clamp(player.GetAxisRaw("Turn"), -1f, 1f);
        airRoll.z = Mathf.Clamp(airRollZ, -1f, 1f);
        
        tokyoDrift = player.GetButton("Drift");

        // The visual angle is taken before scaling, so full input turns the wheels 30°. For
        // example, with a maxSteering of 90, an input of 0.5 gives a visual 15° and a steering of
        // 45.
        visualSteering = currentSteering * 30f; // 30f is the max visual degree of wheels
        currentSteering *= config.maxSteering;
        // Negative acceleration input gives a negative motor, which reverses the push.
        currentMotor = config.maxMotor * Mathf.Clamp(motorInput, -1f, 1f);
    }
}
