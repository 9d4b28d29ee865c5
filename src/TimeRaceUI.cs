using UnityEngine;
using UnityEngine.UI;

public class TimeRaceUI : MonoBehaviour
{
	public Text time;

	public FlickerWarn timerWarn;

    // Start is called before the first frame update
    void Start()
    {
        timerWarn.setThreshold(10);
    }

    public void setTime(float time)
	{
		float decRed = (int)(time * 10) / 10f; // reduce sig figs to 1 past decimal
		string formatted = "" + decRed;
		formatted += decRed%1 == 0 ? ".0" : "";
		this.time.text = formatted;
        timerWarn.setValue((int)time);
	}
}
