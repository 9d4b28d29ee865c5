/*
 * Vertical option list with one selected entry: the selected label turns black, the previous one
 * turns white, and a highlight graphic slides to the selected button's height. onSelectOption
 * reports each selection and defaults to an empty delegate, so it can be invoked with no
 * subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class M_RoomOptionGroup : MonoBehaviour
{
    public M_RoomOptionButton[] buttons;
    public RectTransform bgHighlight;
    public Action<M_RoomOptionButton> onSelectOption = delegate (M_RoomOptionButton option) { };
    private M_RoomOptionButton selectedOption;
    public float speed = 2;

    void Start()
    {
        // Wiring waits in a coroutine until the first button's Awake has cached its Button.
        StartCoroutine(assignOnClickEvents());
    }

    void updateHighlightPosY(RectTransform target)
    {
        // Stopping all coroutines cancels any slide still running, so only the newest target is
        // chased.
        StopAllCoroutines();
        StartCoroutine(moveBgToSelectedPosY(target.localPosition.y));
    }
    void selectButton(M_RoomOptionButton but)
    {
        but.text.color = Color.black;
        selectedOption = but;
        onSelectOption(but);
    }
    void unselectButton(M_RoomOptionButton but)
    {
        but.text.color = Color.white;
    }
    IEnumerator moveBgToSelectedPosY(float target) {
        while(Mathf.Abs(bgHighlight.localPosition.y - target) > 0.1f)
        {
            // Lerping by deltaTime*speed closes a fixed share of the gap each frame, so motion
            // slows near the end; the loop stops within 0.1 units and then snaps exactly to the
            // target.
            float newY = Mathf.Lerp(bgHighlight.localPosition.y, target, Time.deltaTime * speed);
            bgHighlight.localPosition = new Vector3(bgHighlight.localPosition.x, newY, 0);
            
            yield return new WaitForEndOfFrame();
        }
        bgHighlight.localPosition = new Vector3(bgHighlight.localPosition.x, target, 0);
	}
    IEnumerator assignOnClickEvents()
    {
        yield return new WaitUntil(() => buttons[0].button !=  null);
        // The first button starts selected, so selectedOption is set before any click calls
        // unselectButton.
        selectButton(buttons[0]);
        foreach (M_RoomOptionButton but in buttons)
        {
            but.button.onClick.AddListener(delegate {
                unselectButton(selectedOption);
                selectButton(but);
                updateHighlightPosY(but.GetComponent<RectTransform>());
            });
        }
    }

}
