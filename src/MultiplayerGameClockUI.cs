/*
 * Shows a game clock in one text element in three formats: minutes and seconds with "GO!" at zero,
 * a raw integer, or tenths.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerGameClockUI : MonoBehaviour
{
    public Text text;

    public bool isActive()
    {
        // activeSelf reflects the text's own flag and ignores whether its parents are active.
        return text.gameObject.activeSelf;
    }

    public void toggleClock(bool isOn)
    {
        text.gameObject.SetActive(isOn);
    }

    public void updateGameClock(int seconds)
    {
        text.text = (seconds == 0) ? "GO!" : Helpers.TextHelper.secondsToMMss(seconds);
    }

    public void updateGameClockRaw(int seconds)
    {
        text.text = seconds.ToString();
    }
    
    public void updateGameClockTenth(float seconds)
    {
        text.text = Helpers.TextHelper.floatToTenths(seconds);
    }
}
