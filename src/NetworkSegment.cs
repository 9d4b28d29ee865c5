/*
 * Network side of one bus segment: it caches the segment's colors, animator and collider, routes
 * detachment requests to its segment manager, and performs the local detach that drops the segment
 * into physics. assignSegmentManager must run before triggerDetachment can do anything, since it
 * sets isSegment2 and the manager together. detach and detachNoDestroy share the same guard, so a
 * segment detaches at most once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NetworkSegment : MonoBehaviour {
    private Collider col;
    public BusSegment busSegment;
    DynamicColor[] dynamicColors;
    public SegmentManager manager;
    public int id;
    private Rigidbody rb;
    public bool detached { get; private set; } = false;
    public int displacedSegmentCount = 0;
    Animator animator;

    // could be the lead segment (titan bus)
    public bool isSegment2;
    
    void Awake() {
        busSegment = GetComponent<BusSegment>();
        dynamicColors = GetComponentsInChildren<DynamicColor>();
        animator = GetComponent<Animator>();
        if(animator != null) {
            // The animator stays off until a detachment turns it on.
            setAnimatorActive(false);
        }
        col = GetComponentInChildren<Collider>();
    }

    void Start() {
        rb = GetComponent<Rigidbody>();
    }

    private void setAnimatorActive(bool isActive) {
        animator.enabled = isActive;
    }

    public void applyDynamicMaterial(Material mat) {
        foreach(DynamicColor dyn in dynamicColors) {
            dyn.applyDynamicBodyPart(mat);
        }
    }

    public void assignSegmentManager(SegmentManager manager) {
        isSegment2 = true;
        this.manager = manager;
    }
    
    public void triggerDetachment(string actorId) {
        if(isSegment2) {
            manager.detachFromSegment(this, actorId);
        }
    }

    public void detach(float secondsToDestroy) {
        // Segments without an animator are never detached by either method.
        if(detached || animator == null) {
            return;
        }
        busSegment.reclaimBone();
        col.gameObject.layer = LayerMask.NameToLayer("DeadSegment");
        gameObject.layer = LayerMask.NameToLayer("DeadSegment");
        rb.isKinematic = false;
        rb.useGravity = true;
        detached = true;
        // With secondsToDestroy 3, the object is destroyed somewhere between 3 and 5 seconds
        // later.
        float rndOffset = UnityEngine.Random.Range(0f, 2f);  // break up chain reaction
        animator.enabled = true;
        Destroy(gameObject, secondsToDestroy + rndOffset);
    }

     // no chain reaction
    public IEnumerator detachNoDestroy() {
        Debug.Log("start detach: " + id);
        
        if(!detached && animator != null) {
            busSegment.reclaimBone();
            col.gameObject.layer = LayerMask.NameToLayer("DeadSegment");
            gameObject.layer = LayerMask.NameToLayer("DeadSegment");
            rb.isKinematic = false;
            rb.useGravity = true;
            detached = true;
            // The upward velocity change comes after the next physics step, once the body is no
            // longer kinematic.
            yield return new WaitForFixedUpdate();
            rb.AddForce(Vector3.up * 20, ForceMode.VelocityChange);
        }
        Debug.Log("end detach: " + id);
    }
}
