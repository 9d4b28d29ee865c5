/*
 * Each frame, while a SegmentManager is assigned, copies its train count into a text label whose
 * color callers can change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BusLengthUI : MonoBehaviour
{
    public Text length;
    public SegmentManager segmentManager;

    void Update()
    {
        if (segmentManager)
        {
            setLength();
        }
    }

    private void setLength()
    {
        length.text = segmentManager.getTrainCount().ToString();
    }

    public void setTextColor(Color color)
    {
        length.color = color;
    }
}
