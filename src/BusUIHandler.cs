/*
 * Slides the header and maps panels between two layouts and fades the group. show moves them to
 * originals at full alpha, and hide moves them to targets at zero alpha. Index 0 of each array is
 * the header position and index 1 is the maps position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BusUIHandler : TransitionUIHandler
{
    public RectTransform header;
    public RectTransform maps;
    public Vector3[] originals;
    public Vector3[] targets;
    public CanvasGroup group;

    private IEnumerator currAnim;
    public override void show(float time)
    {
        // Stopping the running tween first keeps show and hide from fighting over the same panels.
        if(currAnim != null)
        StopCoroutine(currAnim);
        currAnim = moveTo(originals, 1, time);
        StartCoroutine(currAnim);

    }
    public override void hide(float time)
    {
         if(currAnim != null)
        StopCoroutine(currAnim);
        currAnim = moveTo(targets, 0, time);
        StartCoroutine(currAnim);

    }

    private IEnumerator moveTo(Vector3[] target, int alpha, float time)
    {
        // Speeds are distance over time, so both panels arrive together after time seconds, while
        // alpha moves at 1/time per second. The loop ends when the header arrives, so if the
        // header already sits at its target, nothing moves and alpha stays as it is.
        float headerSpeed = Vector3.Distance(header.localPosition, target[0]) / time;
        float mapsSpeed = Vector3.Distance(maps.localPosition, target[1]) / time;

        while (header.localPosition != target[0])
        {
            header.localPosition = (Vector3.MoveTowards(header.localPosition,
                target[0], Time.deltaTime * headerSpeed));
            maps.localPosition = (Vector3.MoveTowards(maps.localPosition,
                target[1], Time.deltaTime * mapsSpeed));
            group.alpha = Mathf.MoveTowards(group.alpha, alpha, Time.deltaTime / time);
            yield return new WaitForEndOfFrame();
        }

    }
}
