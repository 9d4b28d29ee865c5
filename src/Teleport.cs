/*
 * Sends any entering body to a random respawn point. Its velocities are cleared at once, then a
 * coroutine moves and rotates it and launches it along the point's forward axis.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Teleport : MonoBehaviour
{
    public float accelMultiplier = 100;
    public Transform[] respawnPositions;


    void OnTriggerEnter(Collider other) {
        resetVelocities(other);
        // Even with a delay of 0, WaitForSeconds resumes on a later frame.
        StartCoroutine(resetPositionWithDelay(other, 0f));
    }

    void resetVelocities(Collider other) {
        // Needs a Rigidbody on the collider; otherwise attachedRigidbody is null and this throws.
        other.attachedRigidbody.angularVelocity = Vector3.zero;
        other.attachedRigidbody.velocity = Vector3.zero;
    }

    IEnumerator resetPositionWithDelay(Collider other, float seconds) {
        yield return new WaitForSeconds(seconds);
        Transform nextPos = randRespawnPoint();
        other.attachedRigidbody.MovePosition(nextPos.position);
        other.attachedRigidbody.MoveRotation(nextPos.rotation);
        // A velocity change ignores mass, so accelMultiplier 100 adds 100 units/s along the
        // point's forward axis.
        other.attachedRigidbody.AddForce(nextPos.forward * accelMultiplier, ForceMode.VelocityChange);
    }

    Transform randRespawnPoint() {
        int length = respawnPositions.Length;
        // The maximum is excluded, so every index is valid, but an empty array throws.
        int rand = UnityEngine.Random.Range(0, length);
        return respawnPositions[rand];
    }
}
