/*
 * Keeps a bus segment's articulation bone attached to whatever object becomes its front
 * attachment, and can take the bone back under the segment itself. Start runs a coroutine that
 * waits until attachFront is set and then reparents and places the bone, while reclaimBone moves
 * the bone home and ends that coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BusSegment : MonoBehaviour {
    public GameObject articulationBone;
    public GameObject end;
    public GameObject attachFront;
    public Transform lookAtTail;
    public BusNames.BusName type;
    public Rigidbody rb;
    
    void Awake() {
        rb = GetComponent<Rigidbody>();
    }

    void Start() {
        StartCoroutine(attachFrontBone());
    }

    public void reclaimBone() {
        if(articulationBone != null) {
            articulationBone.name = "reclaimed-bone";
            articulationBone.transform.SetParent(transform);
            articulationBone.transform.localRotation = Quaternion.Euler(0, -90, 90);
            articulationBone.transform.localPosition = new Vector3(0,1.4f,1);
        }
        // Stopping here matters if attachFront was still null, because the pending wait would
        // otherwise later pull the reclaimed bone back to the front.
        StopAllCoroutines();
    }
    
    public IEnumerator attachFrontBone() {
        yield return new WaitUntil(() => attachFront != null);
        articulationBone.transform.SetParent(attachFront.transform);
        articulationBone.transform.localRotation = Quaternion.Euler(0, -90, 90);
        articulationBone.transform.localScale = type == BusNames.BusName.SCHOOL ? new Vector3(.8f, .8f, .8f) : new Vector3(1f, 1f, 1f);
        articulationBone.transform.localPosition = Vector3.zero;
    }
}
