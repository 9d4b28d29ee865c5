/*
 * The map's name shown across the screen as a round starts: play fades it in, holds it for
 * showTime seconds and fades it out. The caller sets the term of mapName first.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;

public class TitleAnim : MonoBehaviour
{
    public Localize mapName;
    public CanvasGroup group;
    public float fadeSpeed = 2f;
    public float showTime = 2f;

    public void play()
    {
        StopAllCoroutines();
        StartCoroutine(showTitle());
    }

    IEnumerator showTitle()
    {
        yield return fadeTo(1);
        yield return new WaitForSeconds(showTime);
        yield return fadeTo(0);
    }

    IEnumerator fadeTo(float alpha)
    {
        while (group.alpha != alpha)
        {
            group.alpha = Mathf.MoveTowards(group.alpha, alpha, Time.deltaTime * fadeSpeed);
            yield return null;
        }
    }
}
