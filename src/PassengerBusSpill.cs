/*
 * Plays a bus crash effect. After initiate, spitOutPassengers runs as a coroutine: it launches
 * pooled ragdoll passengers one per frame, starts fire between two batches and records every
 * object it creates. cleanUpSpill stops the spill and destroys the recorded objects, while
 * OnDestroy only stops the coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PassengerBusSpill : MonoBehaviour
{
    private BusNeeds busNeeds;
    private List<GameObject> thingsToDestroy;
    /// <summary>
    /// Each array gives the size of the batch before the fire and the batch after it.
    /// </summary>
    private readonly int[] LOW_FPS_PASSENGER_COUNT = {12, 12};
    private readonly int[] HIGH_FPS_PASSENGER_COUNT = {24, 24};


    public void initiate(BusNeeds busNeeds) {
        this.busNeeds = busNeeds;
        thingsToDestroy = new List<GameObject>();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    public IEnumerator spitOutPassengers(Transform player) {
        // The frame rate is sampled once from the last unscaled frame. For example, a 16 ms frame
        // is 62.5 fps, which is above 45 and gives 24 + 24 passengers; otherwise the batches are
        // 12 + 12.
        float fps = 1.0f / Time.unscaledDeltaTime;
        int[] passengerCount = fps > 45 ? HIGH_FPS_PASSENGER_COUNT : LOW_FPS_PASSENGER_COUNT;

        for(int i = 0; i < passengerCount[0]; i ++) {
            // Stops if the bus transform has been destroyed since the previous frame.
            if(player == null) {
                yield break;
            }
            thingsToDestroy.Add(spawnPassenger(player));
            yield return null;
        }
        startFire(player);

        for(int i = 0; i < passengerCount[1]; i ++) {
            if(player == null) {
                yield break;
            }
            thingsToDestroy.Add(spawnPassenger(player));
            yield return null;
        }
    }

    public void cleanUpSpill() {
        StopAllCoroutines();
        for(int i = 0; i < thingsToDestroy.Count; i++) {
            Destroy(thingsToDestroy[i]);
        }
    }

    GameObject spawnPassenger(Transform player) {
        // The ragdoll appears 2 units above and 3 units ahead of the bus, with the bus's rotation.
        GameObject passenger = PassengerPool.placeRandomRagdoll(player.position + (player.up * 2) + (player.forward * 3), player.rotation);
        Passenger passengerComponent = passenger.GetComponent<Passenger>();
        // The integer overloads exclude the maximum, so right is a whole number from -10 to 9,
        // forward from -5 to 4 and up from 2 to 14.
        float right = Random.Range(-10, 10);
        float forward = Random.Range(-5, 5);
        float up = Random.Range(2, 15);
        Vector3 dir = (passenger.transform.forward * forward) + (passenger.transform.right * right) + (passenger.transform.up * up);
        // A velocity change ignores mass, so an up value of 10 alone adds 250 units/s along the
        // passenger's up axis.
        passengerComponent.rigid.AddForce(dir * 25, ForceMode.VelocityChange);
        return passenger;
    }

    void startFire(Transform player) {
        Vector3 offset = player.forward * 2 + Vector3.up * 2;
        // Needs at least two entries in firePrefab. Both fires spawn 2 units ahead and 2 units up,
        // turned so their forward axis points up.
        ParticleSystem leftSpace = Instantiate(busNeeds.firePrefab[0], player.position + offset, Quaternion.Euler(-90,0,0));
        ParticleSystem rightSpace = Instantiate(busNeeds.firePrefab[1], player.position + offset, Quaternion.Euler(-90,0,0));
        // Parenting keeps world position, so the fire moves with the bus afterwards.
        leftSpace.transform.SetParent(player, true);
        rightSpace.transform.SetParent(player, true);
        thingsToDestroy.Add(leftSpace.gameObject);
        thingsToDestroy.Add(rightSpace.gameObject);
    }

}
