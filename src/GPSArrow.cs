/*
 * Rotates an arrow toward the nearest drop-off. init copies the active set into an array and shows
 * the arrow when the set is non-empty. After two seconds it starts recomputing the nearest target
 * every updateRateInSeconds and reports each result through onUpdateTarget. While a target exists,
 * Update turns the arrow to face it every frame.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GPSArrow : MonoBehaviour
{
    DropOff[] targets;
    MeshRenderer[] renderers;
    DropOff target;

    float updateRateInSeconds = 2;

    bool isArrowOn = false;

    public Action<DropOff> onUpdateTarget = (DropOff target) => {};

    void Awake()
    {
        renderers = GetComponentsInChildren<MeshRenderer>();
        enableArrow(false);
    }

    void Update()
    {
        if (target)
        {
            pointAtNearestTarget();
        }
    }

    public void init(HashSet<DropOff> targets)
    { 
        // Cancels any earlier schedule, so repeated init calls don't stack timers.
        CancelInvoke();
        InvokeRepeating("nearestTarget", 2, updateRateInSeconds);

        this.targets = new DropOff[targets.Count];
        targets.CopyTo(this.targets);

        enableArrow(targets.Count > 0);
    }

    void pointAtNearestTarget()
    {
        if (!isArrowOn && targets.Length != 0)
        {
            enableArrow(true);
        }

        if (targets.Length != 0)
        {
            transform.LookAt(target.transform);
        }
    }

    public void enableArrow(bool isOn)
    {
        // Gathers the renderers on demand when they are not cached yet, so enableArrow works
        // whatever its call order relative to Awake.
        if (renderers == null)
        {
            renderers = GetComponentsInChildren<MeshRenderer>();
        }

        foreach(MeshRenderer renderer in renderers)
        {
            renderer.enabled = (isOn);
        }
        isArrowOn = isOn;
    }

    public void CompletelyDisable()
    {
        CancelInvoke();
        targets = new DropOff[0];
        target = null;

        enableArrow(false);
    }

    void nearestTarget()
    {
        // Starting at infinity lets the first target always win. With an empty array, nearest
        // stays null, and Update then does nothing.
        float distance = Mathf.Infinity;
        DropOff nearest = null;
        for (int i = 0; i < targets.Length; i++)
        {
            float targetDistance = Vector3.Distance(targets[i].transform.position, gameObject.transform.position);
            if (targetDistance < distance)
            {
                distance = targetDistance;
                nearest = targets[i];
            }
        }
        
        target = nearest;
        onUpdateTarget(nearest);
    }
}
