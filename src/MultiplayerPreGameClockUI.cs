/*
 * Shows a pre-game countdown. toggleWaiting(true) hides both the get-ready text and the clock, and
 * false shows them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerPreGameClockUI : MonoBehaviour
{
    public Text getReady;
    public Text preGameClock;

    public void toggleWaiting(bool isOn)
    {
        getReady.gameObject.SetActive(!isOn);
        preGameClock.gameObject.SetActive(!isOn);
    }

    public void updateGameClock(int seconds)
    {
        preGameClock.text = seconds + "";
    }
}
