/*
 * Drives the bus's engine pitch and tire-screech volume from drive state each frame, and plays the
 * jump and boost sounds. engineSFX is the per-frame entry. It calls evaluateTireScreech only while
 * all wheels are grounded, and screechCurrent carries the smoothed screech level between frames.
 */
using UnityEngine;

public class BusVehicleAudio : MonoBehaviour
{


    public AnimationCurve pitchCurve;
    public AnimationCurve screechCurve;
    public AudioSource engine;
    public AudioSource tireScreech;
    public AudioSource start;
    public AudioSource jump;
    public AudioSource sustainSfx;

    float currentEnginePitch = 1f;

    readonly float JUMP_SFX_VOLUME = 0.5f;

    readonly float SCREECH_THRESHOLD = 0.1f;



    float screechCurrent;


    private void Start()
    {
        jump.volume = JUMP_SFX_VOLUME;
    }
    void evaluateTireScreech(float lastVelocity, NetworkDriveState state, Rigidbody rb)
    {

        // Sideways speed is scaled so that 12 units per second gives 1. For example, 6 gives 0.5,
        // and anything under 1.2 falls below the threshold and silences the screech at once.
        float screechAmount = Mathf.Abs(state.localVel.x) / 12f;

        if (screechAmount < SCREECH_THRESHOLD)
        {
            screechCurrent = 0f;
            return;
        }

        screechAmount = screechCurve.Evaluate(Mathf.Clamp(screechAmount, 0f, 1f));
        // The change in speed since the previous frame, per second, is used so that sudden braking
        // or impacts add extra screech.
        float accel = (rb.velocity.magnitude - lastVelocity) / Time.deltaTime;
        accel = Mathf.Abs(accel);

        if (accel > 25f)
        {
            // Above 25 the bonus starts at 0.25, because the offset is 20. For example, an
            // acceleration of 30 adds 0.5.
            screechAmount += Mathf.Clamp((accel - 20f) / 20f, 0f, 1f);
        }

        screechCurrent = Mathf.Lerp(screechCurrent, screechAmount, Time.deltaTime * 10f);
    }

    public void engineSFX(float lastVelocity, NetworkDriveState state, NetworkDriveConfig config, Rigidbody rb)
    {
        // Maps speed onto 0..1 between the configured limits. With minSpeed 10 and maxSpeed 100, a
        // speed of 55 gives 0.5 before the curve is applied.
        float enginePitch = (state.currentSpeed - config.minSpeed) / (config.maxSpeed - config.minSpeed);
        enginePitch = Mathf.Clamp01(enginePitch);
        enginePitch = 1f + pitchCurve.Evaluate(enginePitch);

        if (state.isFullyGrounded)
        {
            evaluateTireScreech(lastVelocity, state, rb);
            tireScreech.volume = screechCurrent / 4f;
        }
        else
        {
            tireScreech.volume = 0f;
            // While not fully grounded, the screech is muted and the pitch is raised by 20%.
            enginePitch = enginePitch * 1.2f;
        }

        // Eases toward the target pitch at rate 10 per second so that gear-like jumps in speed do
        // not snap the pitch.
        currentEnginePitch = Mathf.Lerp(currentEnginePitch, enginePitch, Time.deltaTime * 10f);
        engine.pitch = currentEnginePitch;
    }

    public void playJump()
    {
        jump.PlayOneShot(jump.clip);
    }



}
