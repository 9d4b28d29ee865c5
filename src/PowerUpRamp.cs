/*
 * Shovel-ramp power-up: activate plays the equip animation and calls onActivateCallback, and
 * rampOnCollisionEnter launches players it hits and detaches the first enemy segment it strikes in
 * each activation. The retract animation's event calls onDeactivateCallback once the shovel has
 * closed.
 */
using System;
using UnityEngine;

public class PowerUpRamp : PowerUp {
    public Animator anim;
    public BoxCollider ramp;
    public NetworkDrive drive;
    public AudioSource shovelSource;
    public AudioSource shovelHit;
    private int segmentCollisionCount = 0;
    public Action onCollideWithSegment = () => { };

    private void Awake() {
        anim = GetComponent<Animator>();
    }

    override public void activate() {
        segmentCollisionCount = 0;
        anim.SetBool("Equip", true);
        shovelSource.Play();

        onActivateCallback();
    }

    override public void deactivate() {
        segmentCollisionCount = 0;
        anim.SetBool("Equip", false);
    }

    // Animation Event: ShovelCLose
    public void _OnRetractShovelEnd() {
        onDeactivateCallback();
    }

    public bool rampOnCollisionEnter(Collision col, ContactPoint contact, SegmentManager myManager) {
        bool collidingWithSegment = col.gameObject.layer == LayerMask.NameToLayer("Follower");
        if(col.gameObject.layer == LayerMask.NameToLayer("Player")) {
            // launch player
            applyForce(col.rigidbody);
        }

        if(collidingWithSegment) {
            var manager = col.gameObject.GetComponent<NetworkSegment>().manager;
            if(manager == myManager && !MultiplayerConfig.ALLOW_SELF_HARM) {
                // The result still reports a segment hit, so the caller stops checking further
                // contacts.
                return collidingWithSegment;
            }
            
            // segmentCollisionCount resets on both activate and deactivate, so only one segment is
            // detached per opening.
            if(segmentCollisionCount == 0) {
                detachNetworkSegment(col, myManager);            
                onCollideWithSegment();
                applyForce(col.rigidbody);
                segmentCollisionCount ++;
            }
        }
        return collidingWithSegment;
    }

    private void detachNetworkSegment(Collision col, SegmentManager myManager) {
        var segment = col.transform.root.GetComponent<NetworkSegment>();
        segment.triggerDetachment(myManager.photonView.Owner.UserId);
    }
    
    private void applyForce(Rigidbody rb) {
        // Sets, rather than adds, an upward velocity of 80 units per second.
        rb.velocity = Vector3.up * 80;
    }
}
