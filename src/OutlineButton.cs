/*
 * Styles a button with an outline that fades in on hover or selection and fades out on exit or
 * deselection, plus a background that is set filled or transparent on request. Each fade runs as a
 * coroutine, and starting one stops the previous one, so two fades never compete for the outline.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class OutlineButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler {
    public Button button;
    public Image outline;
    public Image background;
    public Text label;

    // off state when not hovering or selectef
    private Color labelOn = new Color(25f / 255, 25f / 255, 25f / 255, 1);
    private Color labelOff = new Color(255f / 255, 255f / 255, 255f / 255, 1);
    private Color backgroundOn = new Color(255f / 255, 255f / 255, 255f / 255, 1);
    /// <summary>
    /// Same white as backgroundOn but with zero alpha, so the off background is fully transparent.
    /// </summary>
    private Color backgroundOff = new Color(255f / 255, 255f / 255, 255f / 255, 0);

    private Color outlineOff = new Color(85f / 255, 85f / 255, 85f / 255, 1);
    private Color outlineOn = new Color(255f / 255, 255f / 255, 255f / 255, 1);
    private IEnumerator outlineAnim;
    private IEnumerator backgroundAnim;

    public void setBackgroundOn(bool isOn, float speedMultiplier = 1f) {
        //set state of background and background label color
        background.color = (isOn) ? backgroundOn : backgroundOff;

        // The label is dark on the white background and white when the background is transparent.
        label.color = (isOn) ? labelOn : labelOff;

        // we don't set text color because its persistent between playes
    }

    public void OnPointerEnter(PointerEventData eventData) {
        hover(outlineOn);
    }

    public void OnPointerExit(PointerEventData eventData) {
        hover(outlineOff);
    }

    public void OnSelect(BaseEventData eventData) {
        hover(outlineOn);
    }

    public void OnDeselect(BaseEventData eventData) {
        hover(outlineOff);
    }

    private void hover(Color target, float speedMultiplier = 10f) {
        stopPreviousAnimation(outlineAnim);
        outlineAnim = animate(outline, target, speedMultiplier);
        StartCoroutine(outlineAnim);
    }

    private void stopPreviousAnimation(IEnumerator anim) {
        if (anim != null) {
            StopCoroutine(anim);
        }
    }

    private IEnumerator animate(Image img, Color target, float multiplier) {
        // Unity's Color equality is approximate, so the loop ends once the color is close enough.
        // Each frame moves deltaTime times 10 of the remaining way, about 0.17 at 60 frames per
        // second, and any frame of 0.1 seconds or more snaps straight to the target.
        while (img.color != target) {
            img.color = Color.Lerp(img.color, target, Time.deltaTime * multiplier);
            yield return new WaitForEndOfFrame();
        }
    }
}
