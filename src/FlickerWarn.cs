using UnityEngine;
using UnityEngine.UI;

public class FlickerWarn : MonoBehaviour
{
    public Text textToFlicker;
    private Color originalColor;
    private float THRESHOLD = 10;
    public Color warnColor;
    private bool isWarn = false;
    private bool isFlickering = false;
    private float value = 0;

    void Start()
    {
        originalColor = textToFlicker.color;
    }

    void flicker()
    {
        textToFlicker.color = isWarn ? originalColor : warnColor;
        isWarn = !isWarn;
    }

    public void setThreshold(float threshold)
    {
        THRESHOLD = threshold;
    }

    public void setValue(int value)
    {
        this.value = value;
        if (!isFlickering && value <= THRESHOLD)
        {
            setFlickerOn();
        }
        if (isFlickering && value > THRESHOLD)
        {
            setFlickerOff();
        }

    }

    private void setFlickerOn()
    {
        CancelInvoke();
        isFlickering = true;
        InvokeRepeating("flicker", 0f, 0.35f);
    }

    private void setFlickerOff()
    {
        CancelInvoke();
        isFlickering = false;
        isWarn = false;
        textToFlicker.color = originalColor; // reset transparency
    }
}
