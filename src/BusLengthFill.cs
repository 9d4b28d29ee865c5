/*
 * Eases a fill bar toward a target ratio and labels it with the count. setFill and resetFill only
 * set the target and speed, and Update moves the bar each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BusLengthFill : MonoBehaviour
{
    public Image fill;
    public Text currCount;

    float speedMultiplier = 1;
    float target;

    void Start()
    {
        fill.fillAmount = 0;
        resetFill();
    }

    void Update()
    {
        if (fill.fillAmount != target)
        {
            fill.fillAmount = Mathf.Lerp(fill.fillAmount, target, Time.deltaTime * speedMultiplier);
        }
    }

    public void setColor(Color color)
    {
        fill.color = color;
    }

    public void setFill(int delta, int current, int max)
    {
        speedMultiplier = 1;
        // For example, current 3 of max 10 gives 0.3 and the label "3", while 10 of 10 gives
        // "FULL".
        target = (float)current / max;
        currCount.text = target == 1 ? "FULL" : current.ToString();
    }

    public void resetFill()
    {
        // A speed of 4 drains the bar faster than setFill's speed of 1 fills it.
        speedMultiplier = 4;
        target = 0;
        currCount.text = "EMPTY";
    }
}
