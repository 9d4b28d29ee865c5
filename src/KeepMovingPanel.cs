/*
 * Shows or hides a canvas-group panel and writes a countdown time, formatted to tenths by a
 * helper, into its text field.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;

public class KeepMovingPanel: MonoBehaviour
{
    public Text endTimerValue;
    public CanvasGroup panel;

    public void showPanel(bool isShow)
    {
        Helpers.CanvasGroupHelper.setActive(panel, isShow);
    }

    public void setEndTimer(float time)
    {
        this.endTimerValue.text = Helpers.TextHelper.floatToTenths(time);;
    }
}
