/*
 * Tracks a bus's passenger load and reacts to what the bus touches. Capacity grows with the
 * segment count, and every passenger change is clamped to it and reported through
 * components.events. Entering a bus-stop trigger asks BusStopManager how many passengers to take
 * on, and only the local bus does this. A drop-off turns passengers into segments and then empties
 * the bus. initializeBus must run before segment changes are followed, since it subscribes the
 * handlers that re-clamp and re-report the count; collisions drive sparks, controller vibration
 * and sounds.
 */
using System;
using Photon.Pun;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;
using Debug = UnityEngine.Debug;

// handles stats for an individual thingo
public class Bus : MonoBehaviour
{
    /// <summary>
    /// Runs for every trigger entered, before the bus-stop check; the default does nothing.
    /// </summary>
    public Action<Collider> onTriggerEnterCallback = (Collider collider) => { };
    public ParticleSystem sparks;
    public Transform entrance;
    public GPSArrow arrow;

    /// <summary>
    /// Set by initializeBus only when the bus is initialized as local.
    /// </summary>
    public static Bus localBus;
    public bool isLocalBus = false;
    public BusComponents components;

    /// <summary>
    /// Rewired player 0, used for the HUD toggle and for vibration.
    /// </summary>
    private Player player;

    private Transform cam;

    public Color busColor;

    public BusAudio sounds;

    public BusNames.BusName type;

    int _passengerCount; // don't use this, use the below 

    public int passengerCount
    {
        get { return _passengerCount; }
        // Every write is clamped to 0..maxPassengerCapacity() and then announced, even when the
        // value is unchanged.
        private set
        {
            this._passengerCount = clampPassengerCount(value);
            components.events.onChangePassengerCount(
                0,
                this._passengerCount,
                maxPassengerCapacity());
        }
    }

    public virtual void Awake()
    {
        player = ReInput.players.GetPlayer(0);

        // Keeps components that were already assigned, so only a bus without them gets fresh ones.
        if (this.components == null)
        {
            this.components = new BusComponents(this);
        }
    }

    public virtual void Start()
    {
        // spawn vis segment before players are even assigned
        if (this.components != null) this.components.segmentManager.spawnSegment3();
    }

    public virtual void Update()
    {
        // Each press of "Toggle HUD" flips the GPS arrow between shown and hidden.
        if (player != null && player.GetButtonDown("Toggle HUD")) arrow.gameObject.SetActive(!arrow.gameObject.activeSelf);
    }

    public virtual Material[] busMaterials()
    {
        // Two empty slots; subclasses return real materials.
        return new Material[2];
    }

    public virtual void initializeBus(bool isLocalBus, BusComponents components)
    {
        this.isLocalBus = isLocalBus;
        this.components = components;

        if (isLocalBus) localBus = this;


        // These handlers stack, so each call adds another pair of subscriptions.
        this.components.events.onLoseSegmentCallback += (int segmentCount, int segmentsLost) =>
        {
            if (segmentCount == 0)
            {
                resetPassengers();
            }
            else passengerCount = passengerCount;
        };

        this.components.events.onAddSegmentCallback += (segmentCount) =>
        {
            // Capacity has grown, so the unchanged count is reported against the new maximum.
            this.components.events.onChangePassengerCount(
               0,
               _passengerCount,
               maxPassengerCapacity());
        };

        BusFactory.updateArrowPosition(
            arrow.gameObject,
            CameraState.THIRD_PERSON
        );
    }

    public virtual void initializeBus(bool isLocalBus, BusComponents components, Color busColor)
    {
        initializeBus(isLocalBus, components);

        // busColor is kept only for the local bus.
        if (isLocalBus) this.busColor = busColor;
    }

    public void resetPassengers()
    {
        passengerCount = 0;
    }

    public void assignCamera(Transform cam)
    {
        this.cam = cam;
    }

    public void toggleActiveBus(bool isActive)
    {
        // Unity's object truth test, so a missing or destroyed drive component is skipped.
        if (components.drive)
        {
            components.drive.enabled = isActive;
        }

        // A kinematic rigidbody is no longer moved by physics, which freezes an inactive bus.
        components.rb.isKinematic = !isActive;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Nothing, not even onTriggerEnterCallback, runs until InGameConfig.script exists, since
        // the bus-stop tag comes from it.
        if (InGameConfig.script == null) return;

        this.onTriggerEnterCallback(other);
        if (other.tag.Equals(InGameConfig.script.BUS_STOP_TAG))
        {
            foundBusStop(other.gameObject.GetComponentInChildren<BusStopZone>());
        }

    }

    public virtual void OnCollisionEnter(Collision col)
    {
        if (components == null) return;

        // Only horizontal relative speed sizes the sparks, so hits from above or below count less.
        float collisionVel = new Vector3(
            col.relativeVelocity.x,
            0,
            col.relativeVelocity.z
        ).magnitude;

        playSparks(collisionVel, col.contacts[0].point);

        // Impulse over mass is the change in velocity; the square root softens it, so 4000 over a
        // mass of 1000 gives 4 and then 2.
        float hapticIntensity = col.impulse.magnitude / this.components.rb.mass; // relative velocity
        hapticIntensity = Mathf.Sqrt(hapticIntensity);
        if (isLocalBus && player != null)
        {
            // Vibrates motor 0 for 0.2 seconds, only for the local bus.
            player.SetVibration(0, hapticIntensity, 0.2f);
        }

        sounds.playRandomCollision(hapticIntensity);

        components.events.onCollisionCallback(col);
    }
    private void playSparks(float collisionVel, Vector3 contactPoint)
    {
        var maxVel = 60f;
        // Speed is clamped to 1..80 and divided by 60: 30 gives scale 0.5, 90 gives 1.33 and 0.5
        // gives about 0.017.
        var sparksScale = Mathf.Clamp(collisionVel, 1, 80) / maxVel;
        sparks.transform.localScale = new Vector3(sparksScale, sparksScale, sparksScale);
        // Stopping first restarts the effect at the new contact point.
        sparks.Stop();
        sparks.transform.position = contactPoint;
        sparks.Play();
    }

    private void foundBusStop(BusStopZone zone)
    {

        int maxCapacity = maxPassengerCapacity();
        bool isFull = passengerCount >= maxCapacity;
        int remainingCapacity = maxCapacity - passengerCount;

        int passengersGained = 0;
        // Remote or full buses gain nothing here but still fire foundBusStopCallback with zero
        // gained.
        if (isLocalBus && !isFull)
        {
            int actualCount = BusStopManager.script.deactivateCheck(
                zone,
                entrance,
                remainingCapacity,
                cam
            );
            // The cast drops any fraction: 3 taken at a multiplier of 1.5 gives 4.
            passengersGained = (int)(actualCount * BusStopManager.script.PASSENGER_MULTIPLIER);

            // The setter clamps as well; the Min keeps the sum within the capacity read at the
            // start.
            passengerCount = Mathf.Min(
                passengerCount + passengersGained,
                maxCapacity
            );

            sounds.playBusStopSfx(actualCount > 0);
        }

        components.events.foundBusStopCallback(
            passengersGained,
            this.passengerCount,
            maxCapacity
        );
    }

    public int maxPassengerCapacity()
    {
        // One more than the segment count, so a bus with no segments still holds one segment's
        // worth; 2 segments at 5 each hold 15.
        return (components.segmentManager.segmentCount + 1) * MultiplayerConfig.PASSENGER_CAPACITY_PER_SEGMENT;
    }

    public virtual void foundDropOff()
    {
        // The cast drops the remainder: 7 passengers at 3 per segment make 2 segments.
        int numSegments = (int)(passengerCount / MultiplayerConfig.PASSENGERS_TO_SEGMENT);
        components.segmentManager.createXSegments(numSegments);

        int max = (components.segmentManager.getTrainCount() + 1) * MultiplayerConfig.PASSENGER_CAPACITY_PER_SEGMENT;
        // Fires before the reset, so listeners still get the count that was dropped off.
        components.events.foundDropOffCallback(0, this.passengerCount, max);
        resetPassengers();
    }

    private int clampPassengerCount(int newPassengerCount)
    {
        return Mathf.Clamp(newPassengerCount, 0, maxPassengerCapacity());
    }
}
