/*
 * Shows and hides a CanvasGroup: a shown group is opaque and takes clicks and selection, a hidden
 * one is transparent and lets them through. AnimateOpacity fades a group in or out at speed alpha
 * units per second (unscaled time, so menus still fade while the game is slowed) and switches its
 * input on when the fade-in ends or off when the fade-out starts.
 */
using System.Collections;
using UnityEngine;

namespace Helpers
{
    public static class CanvasGroupHelper
    {
        public static void turnOn(CanvasGroup group)
        {
            setActive(group, true);
        }

        public static void turnOff(CanvasGroup group)
        {
            setActive(group, false);
        }

        public static void setActive(CanvasGroup group, bool isActive)
        {
            group.alpha = isActive ? 1 : 0;
            setInteractive(group, isActive);
        }

        public static IEnumerator AnimateOpacity(CanvasGroup group, bool fadeIn, float speed)
        {
            float target = fadeIn ? 1 : 0;

            if (!fadeIn)
            {
                setInteractive(group, false);
            }

            while (group.alpha != target)
            {
                group.alpha = Mathf.MoveTowards(group.alpha, target, Time.unscaledDeltaTime * speed);
                yield return null;
            }

            if (fadeIn)
            {
                setInteractive(group, true);
            }
        }

        private static void setInteractive(CanvasGroup group, bool isInteractive)
        {
            group.interactable = isInteractive;
            group.blocksRaycasts = isInteractive;
        }
    }
}
