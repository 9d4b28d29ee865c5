/*
 * Drives a power-up icon that either sits full as a reserve or counts down while active.
 * setToActive resets the icon, then runs two coroutines. One drains the image fill from 1 toward 0
 * over the duration. The other starts toggling visibility every 0.1 s at the halfway point and
 * keeps blinking until reset or setToReserved stops all coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpUI : MonoBehaviour
{
    Image image;

    float remaining;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    public void updateImage(Sprite img)
    {
        image.sprite = img;
    }

    public void setToActive(float duration = -1)
    {
        reset();
        StartCoroutine(startTimer(duration));

        StartCoroutine(blink(duration));
    }

    public void turnOn()
    {
        image.enabled = true;
    }

    public void turnOff()
    {
        image.enabled = false;
    }

    public Sprite getCurrentImage()
    {
        return image.sprite;
    }

    public void setToReserved()
    {
        reset();
    }

    public void reset()
    {
        StopAllCoroutines();
        image.enabled = true;
        image.fillAmount = 1;
    }

    IEnumerator startTimer(float duration)
    {
        remaining = duration;

        while (remaining > 0)
        {
            // With a 4-second duration, after 2 seconds remaining is 2 and the fill is 0.5, which
            // is when blinking begins.
            image.fillAmount = remaining / duration;
            remaining -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        remaining = 0;
    }

    IEnumerator blink(float duration)
    {   
        yield return new WaitForSeconds(duration / 2);

        while (true) {
            image.enabled = !image.enabled;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
