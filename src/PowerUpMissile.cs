/*
 * On its first collision a missile detaches nearby segments of other managers and pushes nearby
 * rigidbodies away. It then reports its hit position through onCollisionCallback, hides and stops
 * itself, and is destroyed ten seconds later. The launcher has to set myManager, actorId and
 * onCollisionCallback right after spawning, before any collision can happen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpMissile : MonoBehaviour {
    public SegmentManager myManager;
    public ParticleSystem flight;
    public MeshRenderer mesh;
    public GameObject audioObject;
    public AudioSource launchSource;
    public AudioClip launchClip;
    public Action<Vector3> onCollisionCallback;
    public string actorId;
    private float explosionMultiplier = 1000;
    private float explosionRadius = 50f;

    private void OnCollisionEnter(Collision col) {
        int followerSegmentLayer = LayerMask.NameToLayer("Follower");
        Vector3 explosionPos = transform.position;
        
        // prevent segments from disappearing for other people while exploding, make invisible
        Collider[] colliders = explosionDetection(followerSegmentLayer, explosionPos);

        explodeForce(colliders, explosionPos);

        onCollisionCallback(transform.position);
        audioObject.SetActive(false);
        mesh.enabled = false;
        GetComponent<CapsuleCollider>().enabled = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        flight.Stop();
        Destroy(gameObject, 10);
    }

    private void Awake() {
        // The launch sound plays as soon as the missile is instantiated.
        launchSource.PlayOneShot(launchClip);
    }

    private Collider[] explosionDetection(int segmentLayer, Vector3 explosionPos) {
        // handle segment explosion from BOTH sides instead of just one sender
        Dictionary<SegmentManager, List<NetworkSegment>> managerSegmentsMap = new Dictionary<SegmentManager, List<NetworkSegment>>();
        int followerMask = (1 << 12);
        // Collects colliders on layer 12 within 50 units; the same array feeds both detachment and
        // the explosion force.
        Collider[] colliders = Physics.OverlapSphere(explosionPos, explosionRadius, followerMask);
        foreach(Collider collider in colliders) {
            var segment = collider.transform.root.GetComponent<NetworkSegment>();
            if(segment.manager == myManager && !MultiplayerConfig.ALLOW_SELF_HARM) {
                continue;
            }
            // Segments are grouped by manager so that each manager gets one detachSegmentsAt call
            // with all of its hit segments; segments with no assigned manager are left out.
            if(segment.isSegment2) {
                if(!managerSegmentsMap.ContainsKey(segment.manager)) {
                    managerSegmentsMap[segment.manager] = new List<NetworkSegment>();
                }

                managerSegmentsMap[segment.manager].Add(segment);
            }
        }

        foreach(var keyVal in managerSegmentsMap) {
            keyVal.Key.detachSegmentsAt(keyVal.Value, actorId);
        }
        return colliders;
    }

    private void explodeForce(Collider[] colliders, Vector3 explosionPos) {
        foreach(Collider collider in colliders) {
            var rb = collider.transform.root.GetComponent<Rigidbody>();
            // Kinematic bodies are skipped, and the upwards modifier of 100 lifts the bodies that
            // are pushed.
            if(rb && !rb.isKinematic) {
                rb.AddExplosionForce(explosionMultiplier, explosionPos, explosionRadius, 100f);
            }
        }
    }
}
