/*
 * Shows one opponent's remaining time as text and reveals its panel only while that time is
 * strictly between 0 and 5. It also passes the opponent's color and segment manager on to the
 * color image and the length display.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Represents a single opponent's death timer.  
/// </summary>
public class DeathTimerUI : MonoBehaviour
{
    public Text opponentTimer;
    public CanvasGroup group;
    public Image playerColorImage;
    public BusLengthUI lengthUI;

    private void Start()
    {
        Helpers.CanvasGroupHelper.turnOff(group);
    }

    public void setOpponentTimer(float time)
    {
        // Negative times are clamped to 0, so they print as zero and hide the panel.
        time = Mathf.Clamp(time, 0, Mathf.Infinity);
        opponentTimer.text = Helpers.TextHelper.floatToTenths(time);
        // Both ends are excluded: 3.2 shows the panel, while 0 and 5.0 hide it.
        if (0 < time && time < 5)
        {
            Helpers.CanvasGroupHelper.turnOn(group);
        } else
        {
            Helpers.CanvasGroupHelper.turnOff(group);

        }
    }

    public void assignNetworkSegmentManager(SegmentManager segmentManager)
    {
        lengthUI.segmentManager = segmentManager;
    }

    public void setPlayerColor(Color color)
    {
        playerColorImage.color = color;
        lengthUI.setTextColor(color);
    }

}
