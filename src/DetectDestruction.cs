/*
 * When any collider enters the trigger, the children of whole are hidden, sparks and shrapnel
 * play, and an active copy of the breakable template is spawned and destroyed after
 * cleanUpClutterInSeconds. A coroutine waits for a collider to leave, then waits two more seconds
 * and shows the parts again. isBroken blocks new breaks until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Rendering;

public class DetectDestruction : MonoBehaviour
{
    public ParticleSystem sparks;
    public GameObject breakable;
    public GameObject whole;
    public float cleanUpClutterInSeconds = 4f;
    public ParticleSystem shrapnel;
    public bool isBroken;
    bool isPlayerInZone;
    void Start()
    {
        // The template stays inactive; only its clones are shown, so it can be copied on every
        // break.
        breakable.SetActive(false);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (!isBroken)
        {
            toggleParts(false);
            isBroken = true;
            isPlayerInZone = true;
            breakEffect();
            StartCoroutine(nameof(respawn));
        }
    }

    private void OnTriggerExit(Collider col)
    {
        // Any collider leaving clears this flag, which releases the wait in respawn.
        isPlayerInZone = false;
    }

    IEnumerator respawn()
    {
        // The two-second delay only starts counting after the zone has been reported empty.
        yield return new WaitUntil(() => !isPlayerInZone);
        yield return new WaitForSeconds(2f);
        isBroken = false;
        toggleParts(true);
    }

    void toggleParts(bool toggle)
    {
        foreach (Transform part in whole.transform)
        {
            part.gameObject.SetActive(toggle);
            
        }
    }

    void breakEffect()
    {
        sparks.Play();
        shrapnel.Play();
        // The clone is created at the template's own position and rotation, and it must be
        // activated explicitly because the template is inactive.
        var go = Instantiate(breakable, breakable.transform.position, breakable.transform.rotation);
        go.SetActive(true);
        go.name = "BreakGo";
        Destroy(go, cleanUpClutterInSeconds);
    }
}
