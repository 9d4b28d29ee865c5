/*
 * A Bus whose materials are per-bus copies tinted with its color. Awake sets the bus type before
 * the base setup. Start creates an empty material array and a coroutine that waits until busColor
 * is set, then fires busReadyCallback, marks the data synced and builds the tinted copies. The
 * first copy colors the bus and its first segment; the second colors segments added at drop-offs.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Events;

// implements the transit specific shtuff (for now)
public class TransitBus : Bus
{
    public Material[] dynamicMaterialSources;

    public Material[] sharedMaterialInstances;

    public bool isDev = false;

    public bool isRpcDataSyncd = false;

    public override void Awake()
    {
        type = BusNames.BusName.TRANSIT;
        base.Awake();
    }

    public override void Start()
    {
        // The slots stay null until applyBusColor fills them, and busMaterials returns this same
        // array.
        sharedMaterialInstances = new Material[dynamicMaterialSources.Length];
        // Does not call base Start, so the first segment is spawned only after the colored
        // materials exist.
        StartCoroutine(asyncStart());
    }


    public override void Update()
    {
        base.Update();
    }

    public override Material[] busMaterials()
    {
        return this.sharedMaterialInstances;
    }

    public override void foundDropOff()
    {
        int numSegments = (int)(passengerCount / MultiplayerConfig.PASSENGERS_TO_SEGMENT);
        // Same count rule as Bus.foundDropOff, but new segments take the second material.
        components.segmentManager.createXSegments(numSegments, sharedMaterialInstances[1]);

        int max = (components.segmentManager.getTrainCount() + 1) * MultiplayerConfig.PASSENGER_CAPACITY_PER_SEGMENT;
        components.events.foundDropOffCallback(0, this.passengerCount, max);
        resetPassengers();
    }

    IEnumerator asyncStart()
    {
        yield return new WaitUntil(() =>
        {
            return true;
        });

        // Waits until the alpha, green and blue parts of busColor add up to more than zero.
        yield return new WaitUntil(() => { return (busColor.a + busColor.g + busColor.b) > 0; });

        components.events.busReadyCallback(this.busColor);
        isRpcDataSyncd = true;

        applyBusColor(isDev);
    }

    private void applyBusColor(bool isDev)
    {
        for (int i = 0; i < dynamicMaterialSources.Length; i++)
        {
            // Each bus gets its own copy, so tinting one bus leaves the source materials and other
            // buses unchanged.
            this.sharedMaterialInstances[i] = new Material(dynamicMaterialSources[i]);
            this.sharedMaterialInstances[i].color = this.busColor;
        }

        GetComponent<NetworkSegment>().applyDynamicMaterial(sharedMaterialInstances[0]);
        components.segmentManager.spawnSegment3(sharedMaterialInstances[0]);
    }

    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
    }

    public override void OnCollisionEnter(Collision col)
    {
        base.OnCollisionEnter(col);
    }
}
