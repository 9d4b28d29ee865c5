/*
 * Persistent singleton that covers the view with a full-screen CanvasGroup and a loading-animation
 * group. It fades them with unscaled time, so fades still run while the time scale is zero. Fading
 * in shows the screen first and the animation 0.3 s later. Fading out hides the animation first
 * and the screen 0.5 s later. While the screen covers the view, it blocks raycasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
    public CanvasGroup screen;
    public CanvasGroup loadingAnim;
    public static LoadingScreen script;


    void Awake() {
        if (!script) {
            DontDestroyOnLoad(this.gameObject);
            script = this;
        } else {
            Destroy(this.gameObject);
        }
    }

    public void fadeOut(float timeToFade = 0.2f) {
        StopAllCoroutines(); // This will cancel fadeIn if it was in progress
        screen.blocksRaycasts = false;
        StartCoroutine(fadeOutStagger(timeToFade));
    }

    public void fadeIn(float timeToFade = 0.2f) {
        StopAllCoroutines(); // This will cancel fadeOut if it was in progress
        screen.blocksRaycasts = true;
        StartCoroutine(fadeInStagger(timeToFade));
    }

    IEnumerator fadeOutStagger(float timeToFade) {
        // Both groups are first set fully visible, so a fade-out always starts from a fully
        // covered screen.
        screen.alpha = 1f;
        loadingAnim.alpha = 1f;
        StartCoroutine(fadeOutUI(loadingAnim, timeToFade));
        yield return new WaitForSecondsRealtime(0.5f);
        yield return StartCoroutine(fadeOutUI(screen, timeToFade));
    }

    IEnumerator fadeInStagger(float timeToFade) {
        screen.alpha = 0f;
        loadingAnim.alpha = 0f;
        StartCoroutine(fadeInUI(screen, timeToFade));
        yield return new WaitForSecondsRealtime(0.3f);
        yield return StartCoroutine(fadeInUI(loadingAnim, timeToFade));
    }

    IEnumerator fadeOutUI(CanvasGroup g, float timeToFade) {
        yield return new WaitForEndOfFrame();
        while(g.alpha > 0f) {
            // Each frame lowers alpha by the elapsed time divided by timeToFade. For a 0.2 s fade
            // at 60 fps that is about 0.083 per frame, roughly 12 frames. CanvasGroup clamps alpha
            // to the range 0 to 1, so the loop reaches 0 and ends.
            g.alpha -= Time.unscaledDeltaTime / timeToFade;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator fadeInUI(CanvasGroup g, float timeToFade) {
        while (g.alpha < 1f) {
            g.alpha += Time.unscaledDeltaTime / timeToFade;
            yield return new WaitForEndOfFrame();
        }
    }
}
