/*
 * Plays the map-name title animation for the current map, and fades a full-cover background to
 * clear.
 */
using System.Collections;
using UnityEngine;

public class HUDAnimations : MonoBehaviour
{
    public TitleAnim mapNameAnim;
    public CanvasGroup fadeBg;

    public void playMapName()
    {
        var map = GameMaster.script.currentMap();
        mapNameAnim.mapName.Term = MapNames.Maps.MapToTerm[map];
        mapNameAnim.play();
    }

    public void playFadeIn()
    {
        // Stopping any running coroutines first keeps two fades from running at once.
        StopAllCoroutines();
        StartCoroutine(fade());
    }

    private IEnumerator fade()
    {
        fadeBg.alpha = 1;

        while(fadeBg.alpha > 0)
        {
            // The step grows as alpha shrinks. At alpha 1 and 0.02 s per frame it drops by 0.01,
            // and at alpha 0.1 it drops by 0.1.
            fadeBg.alpha -= (Time.deltaTime / (fadeBg.alpha * 2));
            yield return new WaitForEndOfFrame();
        }
    }
}
