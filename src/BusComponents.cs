/*
 * Collects a bus's Rigidbody, drive, boost and segment components in one object built from a Bus.
 * It gives the boost and segment manager the same BusEvents instance this object holds. pauseBus
 * freezes the physics body and switches off the driving scripts, then restores them. busDie stops
 * driving and growing segments before raising the death event.
 */
using UnityEngine;

public class BusComponents
{
    public Rigidbody rb;
    public NetworkDrive drive;
    public NetworkBoost boost;
    public SegmentManager segmentManager;
    public NetworkSegmentMover segmentMover;
    public Bus bus;
    public BusEvents events;

    public Transform transform;


    public bool isLocalBus;


    Vector3 pausedVel;

    public BusComponents(Bus bus)
    {
        this.bus = bus;
        transform = bus.transform;
        rb = bus.GetComponent<Rigidbody>();
        drive = bus.GetComponent<NetworkDrive>();
        boost = bus.GetComponent<NetworkBoost>();
        segmentManager = bus.GetComponent<SegmentManager>();
        segmentMover = bus.GetComponent<NetworkSegmentMover>();

        // Runs after the component lookups, because assignEvents writes into boost and
        // segmentManager.
        assignEvents(new BusEvents());
    }

    /// <summary>
    /// Replacing the events object rewires boost and segmentManager too, so all three keep raising
    /// events on one shared instance.
    /// </summary>
    public void assignEvents(BusEvents events)
    {
        boost.busEvents = events;
        segmentManager.events = events;
        this.events = events;
    }

    public void pauseBus(bool isPause = true)
    {
        if (isPause)
        {
            // Velocity is saved before isKinematic is set, and written back only after it is
            // cleared. A resume without an earlier pause restores the last saved value, which is
            // zero at first.
            pausedVel = rb.velocity;
        }

        drive.enabled = !isPause;
        rb.isKinematic = isPause;
        segmentMover.isPause = isPause;
        segmentManager.enabled = !isPause;
        boost.enabled = !isPause;

        if (!isPause)
        {
            rb.velocity = pausedVel;
        }
    }

    public void busDie()
    {
        drive.enabled = false;
        segmentManager.endGrowingSegments();
        bus.arrow.CompletelyDisable();
        events.onBusDie();
    }


}
