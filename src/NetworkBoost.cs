/*
 * Handles the boost and jump for player 0's Rewired input. Update reads the buttons, counts down
 * the jump cooldown, recharges or burns fuel, and publishes both through BusEvents. FixedUpdate
 * applies the upward boost force. isBoosting links the two, and it also governs the looping sound,
 * whose volume wanders while boosting and fades out by coroutine after.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


/// <summary>
/// This script applies the boost to the Bus
/// </summary>
public class NetworkBoost : MonoBehaviour
{

    [Header("Prefabs")]
    public ParticleSystem particle;
    public BusVehicleAudio busVehicleAudio;
    
    [Header("State")]
    bool isBoosting = false;

    [Header("Input")]
    public float airBoostInput = 0f;

    [Header("Jump Config")]
    float airBoostForce = 50f;
    float jumpForce = 1000f;
    float jumpCoolDownMax = 35f;
    /// <summary>
    /// The jump cooldown used during infinite boost, so jumps can repeat immediately.
    /// </summary>
    float jumpCoolDownMaxInfinite = 0f;
    float jumpCoolDownMaxNorm = 35f;
    public bool isInfiniteBoost = false;
    
    [Header("Boost Config")]
    public float boostFuelMax = 100f;
    float boostConsumptionRate = 50f;
    float boostRechargeRate = 4f;

    float minVolume = 0.2f;
    float maxVolume = 0.4f;
    [Header("Volume Config")]
    float targetVolume = 0;



    Rigidbody rb;
    NetworkDrive drive;
    public bool stopBoost = false;

    // Functional Dependencies
    public BusEvents busEvents = null;

    // Properties
    public float boostFuelCurrent { get; private set; }
    public float jumpCoolDown { get; private set; }

    Rewired.Player player;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        drive = GetComponent<NetworkDrive>();

        boostFuelCurrent = boostFuelMax;

        player = Rewired.ReInput.players.GetPlayer(0);
    }

    void Update()
    {



        // Does nothing until Start has found the Rigidbody and assignEvents has supplied
        // busEvents.
        if (rb == null || busEvents == null) return;

        // Start boosting when the boost button is pressed
        if (player.GetButtonDown("Boost"))
        {
            activate();
        }

        // Apply jumps to reach higher terrain
        if (player.GetButtonDown("Jump"))
        {
            // A jump needs at least one wheel on the ground.
            jump(drive.state.isPartiallyGrounded || drive.state.isFullyGrounded);
        }

        // Update jump cooldown
        if (jumpCoolDown > 0 && !isBoosting)
        {
            // The cooldown and the recharge below both stop while boosting.
            jumpCoolDown -= Time.deltaTime;
        }

        // Recharge boost fuel
        if (boostFuelCurrent <= boostFuelMax && !isBoosting)
        {
            boostFuelCurrent += boostRechargeRate * Time.deltaTime;
        }

        // Keep boosting while active
        if (isBoosting)
        {
            // Burns fuel first so the check below can end the boost on the same frame the tank
            // empties.
            sustain();
        }

        // Deactivate boosting if it can't boost anymore
        if (isBoosting)
        {
            if (player.GetButtonUp("Boost") || boostFuelCurrent <= 0f)
            {
                deactivate();
            }
        }

        // OnUpdate boost percent ranging from 0-1
        busEvents.onUpdateBoost(boostFuelCurrent / 100f);
        busEvents.onUpdateJumpTimer(jumpCoolDown, isInfiniteBoost);
    }

    void FixedUpdate()
    {

        // Provide continuous boost while hold down boost button
        if (isBoosting)
        {
            // Uses ForceMode.Acceleration, so mass does not change the lift.
            rb.AddForce(transform.up * airBoostInput * airBoostForce, ForceMode.Acceleration);
        }
    }

    // Config
    public void useConfig(float jumpRechargeTime)
    {
        // Sets the normal cooldown too, so the infinite-boost toggle returns to this value.
        jumpCoolDownMax = jumpRechargeTime;
        jumpCoolDownMaxNorm = jumpRechargeTime;
    }

    // POWER UPS


    public void useInfiniteBoost(bool isInfinite)
    {
        // Unlimited Boost during the interim
        refuelBoost(100f);
        resetJumpCooldown();
        jumpCoolDownMax = isInfinite ? jumpCoolDownMaxInfinite : jumpCoolDownMaxNorm;
        isInfiniteBoost = isInfinite;
    }

    public void refuelBoost(float percentage)
    {
        // percentage is a fraction of the tank. With a maximum of 100, 0.25 adds 25, and the
        // result is kept between 0 and the maximum.
        boostFuelCurrent = Mathf.Clamp(boostFuelCurrent + boostFuelMax * percentage, 0f, boostFuelMax);
    }

    public void resetAll()
    {
        resetJumpCooldown();
        refuelBoost(100f);
    }

    public void resetJumpCooldown()
    {
        jumpCoolDown = 0f;
    }


    void activate()
    {

        // Under 1 unit of fuel the boost cannot start, and any running boost is shut down.
        if (boostFuelCurrent < 1f) { deactivate(); return; }

        if (!isBoosting)
        {
            // Stops a running fade-out so that it neither keeps lowering the volume nor stops the
            // sound after it restarts.
            StopAllCoroutines();

            targetVolume = UnityEngine.Random.Range(minVolume, maxVolume);

            busVehicleAudio.sustainSfx.volume = 0f;
            busVehicleAudio.sustainSfx.Play();
            particle.Play();
        }

        airBoostInput = 1f;

        isBoosting = true;
    }

    public void deactivate()
    {
        StopAllCoroutines();
        // The fade lowers the volume by 1 per second, then stops the source.
        StartCoroutine(sustainVolumeTrailOff());

        isBoosting = false;

        particle.Stop();
    }

    void sustain()
    {
        fadeSustainVolume();

        // At 50 units per second, a full 100-unit tank lasts 2 seconds of boosting.
        if (!isInfiniteBoost)
            boostFuelCurrent -= boostConsumptionRate * Time.deltaTime;
    }

    IEnumerator sustainVolumeTrailOff()
    {
        while (busVehicleAudio.sustainSfx.volume > 0f)
        {
            busVehicleAudio.sustainSfx.volume -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        busVehicleAudio.sustainSfx.Stop();

    }

    void fadeSustainVolume()
    {
        // Moves the volume 1 per second toward a random target and holds it between 0.2 and 0.4.
        // Each time the target is reached, a new one is drawn, so the hiss wanders.
        float volume = Mathf.MoveTowards(busVehicleAudio.sustainSfx.volume, targetVolume, Time.deltaTime);

        busVehicleAudio.sustainSfx.volume = Mathf.Clamp(volume, minVolume, maxVolume);

        if (busVehicleAudio.sustainSfx.volume == targetVolume)
        {
            targetVolume = UnityEngine.Random.Range(minVolume, maxVolume);
        }

    }

    void jump(bool groundCheck)
    {

        if (groundCheck && jumpCoolDown <= 0f)
        {

            // The cooldown is set before the force so that a second press waits the full time.
            jumpCoolDown = jumpCoolDownMax;

            busVehicleAudio.playJump();

            rb.AddForce(transform.up * jumpForce, ForceMode.Acceleration);
        }
    }
}
