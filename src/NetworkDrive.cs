/*
 * Handles the bus's arcade driving on top of Unity WheelColliders. Update reads input into a
 * NetworkDriveState, turns the steering wheel and updates engine audio. FixedUpdate runs a fixed
 * order: checkVelocity reshapes the velocity, checkGroundedness turns the per-wheel flags into
 * states, and applyDrag picks drag. Motor and steering forces are then pushed at grounded wheels
 * and the air rotation is applied. The wheel flags read in one step are written during the motor
 * and steering pass of the step before.
 */
using UnityEngine;

/// <summary>
/// This script is the main drive vehicle handling
/// algorithm for the Drift Bus.
/// </summary>
public class NetworkDrive : MonoBehaviour
{
    public NetworkDriveConfig config;

    public NetworkDriveState state { get; private set; }
    public Transform steeringWheel;

    public BusWheels wheels;

    public BusVehicleAudio sound;

    Rigidbody rb;
    /// <summary>
    /// A child named "COM" must exist; its local position becomes the Rigidbody's centre of mass.
    /// </summary>
    Transform COM;

    bool isInputPaused = false;

    void Awake()
    {
        state = new NetworkDriveState();

        COM = transform.Find("COM");
        rb = GetComponent<Rigidbody>();
    }

    void Start()
    {
        resetCenterOfMass();
    }

    public void resetCenterOfMass()
    {
        rb.centerOfMass = COM.localPosition;
    }


    void Update()
    {
        if (!isInputPaused)
        {
            // When input is paused, the last motor, steering and roll values stay in state and
            // keep being applied.
            state.usePlayerInput(config);
        }

        applySteeringWheelVisuals();

        // lastVelocity still holds the previous frame's speed here, which the screech code uses to
        // estimate acceleration. It is updated only afterwards.
        sound.engineSFX(lastVelocity, state, config, rb);
        lastVelocity = rb.velocity.magnitude;
    }

    void FixedUpdate()
    {
        checkVelocity();

        state.checkGroundedness();

        applyDrag();

        // Below minSpeed the motor is forced to full, so a stopped or slowed bus always drives
        // forward again whatever the input.
        state.currentMotor = state.currentSpeed < config.minSpeed ? config.maxMotor : state.currentMotor; // Anti-Troll method (Initial and after collisions)

        applyMotorAndSteering();

        applyAirMotions();
    }

    /// <summary>
    /// xDrag starts at 0 and eases toward the state's targetDrag in applyDrag, so it needs a few
    /// steps to reach the configured grip.
    /// </summary>
    float xDrag = 0f;
    float lastVelocity = 0f;

    public void pauseInput()
    {
        isInputPaused = true;
    }

    public void resumeInput()
    {
        isInputPaused = false;
    }

    public void setInputPaused(bool isPause)
    {
        isInputPaused = isPause;
    }

    private void applyAirMotions()
    {
        if (config.airCorrect)
        {
            applyAirCorrect();
        }

        // Overrides the aerial flag from grounding so that the air drag, correction target and air
        // roll follow it on the same step.
        state.isAerial = !state.isPartiallyGrounded;

        if (state.isAerial)
        {
            rb.angularDrag = config.aerialDrag;

            state.targetACM = config.airCorrectMultiplier;
            state.resetRate = 2f;

            applyAirRoll();
        }


    }

    private void applyAirCorrect()
    {
        // this becomes 90f when not aligned with velocity
        float forwardVectorAngle = Vector3.SignedAngle(transform.forward, rb.velocity, transform.right);

        // this becomes 90f when facing up or 0f when perpendicular to ground normal
        float rightVectorAngle = Vector3.SignedAngle(transform.right, Vector3.up, transform.forward);


        Vector3 ACM = new Vector3(forwardVectorAngle, 0f, rightVectorAngle - 90f); // y-axis is the control yaw doesn't need to be in the ACM

        // currentACM eases toward targetACM at resetRate, which is 2 in the air and 100 on the
        // ground, so the value builds slowly after takeoff and drops almost at once on landing.
        state.currentACM = Mathf.Lerp(state.currentACM, state.targetACM, Time.deltaTime * state.resetRate);

        Vector3 finalACM = Vector3.ClampMagnitude((ACM / 90f) * state.currentACM, state.currentACM);
    }

    private void applyAirRoll()
    {
        // Air roll is pitch on the right axis, yaw on the up axis and negated roll on the forward
        // axis, each scaled by airRollForce as acceleration.
        rb.AddTorque(transform.right * state.airRoll.x * config.airRollForce, ForceMode.Acceleration);
        rb.AddTorque(transform.up * state.airRoll.y * config.airRollForce, ForceMode.Acceleration);
        rb.AddTorque(transform.forward * -(state.airRoll.z) * config.airRollForce, ForceMode.Acceleration);

    }

    private void applyMotorAndSteering()
    {
        foreach (Axle axle in wheels.axles)
        {

            // Grip is taken from the left wheel's contact normal. If that wheel touches nothing,
            // the previous gripFactor is kept.
            if (axle.leftWheel.GetGroundHit(out WheelHit gripHit))
            {
                float off90 = Vector3.Angle(Vector3.up, gripHit.normal); // Angle off of vertical

                state.gripFactor = off90 / config.maxVerticalAngle;
                state.gripFactor = Mathf.Pow(state.gripFactor, 4f);
                // Steep surfaces lose grip sharply. With a maximum of 90°, a 45° slope gives 0.5^4
                // = 0.0625 and a grip of about 0.94, while 90° gives 0.
                state.gripFactor = Mathf.Clamp(1f - state.gripFactor, 0f, 1f);
            }

            if (axle.steering)
            {
                applySteering(axle);
                applySteeringVisuals(axle);
            }

            if (axle.motor)
            {
                axle.leftWheel.motorTorque = 0.1f;
                axle.rightWheel.motorTorque = 0.1f;

                // Each grounded wheel gets half the push as a velocity change. With a motor of 50,
                // a grip of 1 and a step of 0.02 s, that is 0.5 per wheel per step.
                Vector3 force = transform.forward * state.currentMotor * state.gripFactor * Time.fixedDeltaTime / 2f;

                // Every motor axle writes indices 2 and 3, so the last motor axle in wheels.axles
                // decides them for checkGroundedness.
                state.groundedWheels[2] = axle.leftWheel.isGrounded;
                if (state.groundedWheels[2])
                {
                    Vector3 position = axle.leftWheel.transform.GetChild(0).position;
                    rb.AddForceAtPosition(force, position, ForceMode.VelocityChange);
                }

                state.groundedWheels[3] = axle.rightWheel.isGrounded;
                if (state.groundedWheels[3])
                {
                    Vector3 position = axle.rightWheel.transform.GetChild(0).position;
                    rb.AddForceAtPosition(force, position, ForceMode.VelocityChange);
                }
            }

            applyLocalPositionToVisuals(axle.leftWheel);
            applyLocalPositionToVisuals(axle.rightWheel);
        }
    }

    private void applySteering(Axle axleInfo)
    {
        // currentSteering is already scaled to maxSteering. The sideways push is divided by 3 and
        // the yaw twist by 8, and both vanish at zero speed because velocityFactor is 0 there.
        Vector3 translateSteerForce = transform.right * state.currentSteering * state.gripFactor * state.velocityFactor * Time.fixedDeltaTime / 3f;
        Vector3 twistSteerForce = transform.up * state.currentSteering * state.gripFactor * state.velocityFactor * Time.fixedDeltaTime / 8f;

        // The yaw twist needs only one grounded wheel, while each sideways push needs its own
        // wheel down.
        if (state.isPartiallyGrounded)
        {
            rb.AddTorque(twistSteerForce, ForceMode.VelocityChange);
        }

        state.groundedWheels[0] = axleInfo.leftWheel.isGrounded;
        if (state.groundedWheels[0])
        {
            Vector3 position = axleInfo.leftWheel.transform.GetChild(0).position;
            rb.AddForceAtPosition(translateSteerForce, position, ForceMode.VelocityChange);
        }

        state.groundedWheels[1] = axleInfo.rightWheel.isGrounded;
        if (state.groundedWheels[1])
        {
            Vector3 position = axleInfo.rightWheel.transform.GetChild(0).position;
            rb.AddForceAtPosition(translateSteerForce, position, ForceMode.VelocityChange);
        }

    }

    private void applySteeringVisuals(Axle axleInfo)
    {
        axleInfo.leftWheel.steerAngle = state.visualSteering;
        axleInfo.rightWheel.steerAngle = state.visualSteering;
    }

    // Steering Wheel Tilt
    private void applySteeringWheelVisuals()
    {
        state.str = Mathf.Lerp(state.str, state.currentSteering, Time.deltaTime * 4);
        // Keeps the wheel's x and y angles and sets only its z tilt, at four times the smoothed
        // steering.
        steeringWheel.localRotation = Quaternion.Euler(steeringWheel.localEulerAngles.x, steeringWheel.localEulerAngles.y, state.str * 4f);
    }


    // xDrag is best when xDrift = xDrag
    // xDrift is driftable and allows for drifting
    private void applyDrag()
    {
        // The grounded branches run after this one and override it. isFullyGrounded implies
        // isPartiallyGrounded, so both grounded branches set the same values.
        if (state.isAerial)
        {
            rb.angularDrag = config.aerialDrag;

            state.targetACM = config.airCorrectMultiplier;
            state.resetRate = 2f;

            state.targetDrag = 1f;
        }

        if (state.isPartiallyGrounded)
        {
            state.targetACM = 0f;
            state.resetRate = 100f;

            if (state.tokyoDrift)
            {
                rb.angularDrag = config.partialDrag;
                state.targetDrag = config.xDriftDrag;
            }
            else
            {
                state.targetDrag = config.xDrag;
                rb.angularDrag = config.fullDrag;
            }
        }

        if (state.isFullyGrounded)
        {
            state.targetACM = 0f;
            state.resetRate = 100f;

            if (state.tokyoDrift)
            {
                rb.angularDrag = config.partialDrag;
                state.targetDrag = config.xDriftDrag;
            }
            else
            {
                state.targetDrag = config.xDrag;
                rb.angularDrag = config.fullDrag;
            }
        }

        // Eases the lateral grip toward its target at rate 2 per second, so switching drift on or
        // off fades in rather than snapping.
        xDrag = Mathf.Lerp(xDrag, state.targetDrag, Time.deltaTime * 2f);
    }

    private void checkVelocity()
    {
        state.localVel = transform.InverseTransformVector(rb.velocity);
        state.currentSpeed = state.localVel.z;

        // Forward speed as a fraction of maxSpeed, clamped to -1..1, with reverse kept negative.
        float compVel = Mathf.Clamp(state.currentSpeed / config.maxSpeed, -1f, 1f); // compressed velocity

        float halfPI = 1.57075f;
        // This shaping peaks near full speed. For example, 0.5 gives about 0.85 + 0.14 = 0.99, 1
        // gives 1.2 - 0.2 = 1.0, and 0 gives 0; the absolute value makes reverse count the same.
        state.velocityFactor = Mathf.Abs(1.2f * Mathf.Sin(halfPI * compVel) + 0.2f * Mathf.Sin(3f * halfPI * compVel));

        // Soft cap on speed while in air because of torque airflip failure
        if (state.isAerial)
        {
            // In the air the total speed is capped at 1.33 times maxSpeed.
            rb.velocity = Vector3.ClampMagnitude(transform.TransformVector(state.localVel), config.maxSpeed * 1.33f);
        }
        else if (state.isFullyGrounded)
        {
            rb.AddForce(transform.up * -config.downForce * state.velocityFactor, ForceMode.VelocityChange);
        }

        if (state.isFullyGrounded && (state.gripFactor > .3f))
        {
            // Multiplies sideways speed by xDrag each physics step, so 0.9 removes 10% of the
            // slide per step. Partial grounding below uses a softer factor, (0.9 + 3) / 4 = 0.975.
            state.localVel.x *= xDrag;

            rb.velocity = Vector3.ClampMagnitude(transform.TransformVector(state.localVel), config.maxSpeed);
        }
        else if (state.isPartiallyGrounded && (state.gripFactor > .3f))
        {
            state.localVel.x *= ((xDrag + 3f) / 4f);
            rb.velocity = Vector3.ClampMagnitude(transform.TransformVector(state.localVel), config.maxSpeed);
        }

        // Caps the spin rate every step, whether grounded or airborne.
        rb.angularVelocity = Vector3.ClampMagnitude(rb.angularVelocity, config.angVelClamp);

    }

    private void applyLocalPositionToVisuals(WheelCollider collider)
    {
        if (collider.transform.childCount == 0)
        {
            return;
        }

        // Helps the suspension to react with the correct type of force due to the vehicles weight
        JointSpring spring = collider.suspensionSpring;
        // Scales the suspension with the body's mass so the same config settings hold up heavier
        // or lighter buses alike.
        spring.spring = rb.mass * config.wheelSpringStrength * 4f;
        spring.damper = rb.mass * config.wheelDamperStrength;
        collider.suspensionSpring = spring;

        // The first child of each wheel collider is its visible wheel, and it is moved to the
        // collider's simulated pose.
        Transform visualWheel = collider.transform.GetChild(0);
        Vector3 position;
        Quaternion rotation;

        collider.GetWorldPose(out position, out rotation);

        visualWheel.transform.position = position;
        visualWheel.transform.rotation = rotation;
    }


}
