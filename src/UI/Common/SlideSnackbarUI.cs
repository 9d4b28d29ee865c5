/*
 * A snackbar that slides in with a message, stays for showTime seconds and slides back out.
 * Timing runs on unscaled time, since it plays while the end of a round slows the game down.
 * StopAnimation cuts the animation short and hides the bar at once.
 */
using System.Collections;
using Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Common
{
    public class SlideSnackbarUI : MonoBehaviour
    {
        [SerializeField] private CanvasGroup group;
        [SerializeField] private RectTransform panel;
        [SerializeField] private Text message;
        [SerializeField] private Vector2 hiddenPosition;
        [SerializeField] private Vector2 shownPosition;
        [SerializeField] private float slideTime = 0.3f;
        [SerializeField] private float showTime = 3f;

        private IEnumerator _animation;

        public void PlayAnimation(string text)
        {
            StopAnimation();
            message.text = text;
            _animation = slideInAndOut();
            StartCoroutine(_animation);
        }

        public void StopAnimation()
        {
            if (_animation != null)
            {
                StopCoroutine(_animation);
                _animation = null;
            }

            panel.anchoredPosition = hiddenPosition;
            CanvasGroupHelper.turnOff(group);
        }

        private IEnumerator slideInAndOut()
        {
            CanvasGroupHelper.turnOn(group);
            yield return slide(hiddenPosition, shownPosition);

            float shown = 0;
            while (shown < showTime)
            {
                shown += Time.unscaledDeltaTime;
                yield return null;
            }

            yield return slide(shownPosition, hiddenPosition);
            CanvasGroupHelper.turnOff(group);
            _animation = null;
        }

        private IEnumerator slide(Vector2 from, Vector2 to)
        {
            float t = 0;
            while (t < 1)
            {
                t = Mathf.Clamp01(t + Time.unscaledDeltaTime / slideTime);
                panel.anchoredPosition = Vector3.Lerp(from, to, t);
                yield return null;
            }
        }
    }
}
