/*
 * Scales gravity for the non-kinematic rigidbodies inside its trigger by adding an upward
 * counter-acceleration on each physics step. Trigger enter and exit events track the bodies, and a
 * child collider falls back to the Rigidbody on its root object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GravityMultiplier : MonoBehaviour
{
    public float gMultiplier;
    private List<Rigidbody> rigids;
    private Collider collider;

    void Start()
    {
        rigids = new List<Rigidbody>();
        collider = GetComponent<Collider>();
    }

    void OnTriggerEnter(Collider other)
    {
        Rigidbody otherRigid = other.GetComponent<Rigidbody>();
        if (!otherRigid) {
            otherRigid = other.transform.root.GetComponent<Rigidbody>();
        }
        if (otherRigid && !otherRigid.isKinematic) {
            rigids.Add(otherRigid);
        }
    }

    void OnTriggerExit(Collider other)
    {
        Rigidbody otherRigid = other.GetComponent<Rigidbody>();
        if (!otherRigid) {
            otherRigid = other.transform.root.GetComponent<Rigidbody>();
        }
        // Removes one entry for each exiting collider, which matches the one entry added for each
        // entering collider.
        rigids.Remove(otherRigid);
    }

    void FixedUpdate()
    {
        // Distinct applies the force only once to a body whose several colliders are all listed.
        foreach (Rigidbody r in rigids.Distinct()) {
            // When a tracked body has been destroyed, the list is cleared and the collider is
            // switched off for one physics step, so bodies still inside can enter again.
            if (r == null) {
                rigids = new List<Rigidbody>();
                StartCoroutine(lateEnableCollider());
                return;
            }
            // Adds -g*(1-gMultiplier). With gMultiplier 0.3 the body feels 30% of gravity, and
            // with 1 gravity is left unchanged.
            r.AddForce(-Physics.gravity * (1 - gMultiplier), ForceMode.Acceleration);
        }
    }

    private IEnumerator lateEnableCollider() {
        collider.enabled = false;
        yield return new WaitForFixedUpdate();
        collider.enabled = true;
    }
}
