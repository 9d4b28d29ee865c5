/*
 * Fades a button's outline to full opacity on pointer enter or selection, and back to
 * outlineOffAlpha on pointer exit or deselection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class OutlineFadeBorder : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
  private Button button;
  public Image outline;
  public float multiplier = 10f;
  public float outlineOffAlpha;
  private Color outlineOn;
  private Color outlineOff;

  private void Awake()
  {
    button = GetComponent<Button>();
  }

  private void Start()
  {
    // Both target colours keep the outline's authored RGB and differ only in alpha; the outline
    // starts in the off colour.
    outlineOn = new Color(outline.color.r, outline.color.g, outline.color.b, 1);
    outlineOff = new Color(outline.color.r, outline.color.g, outline.color.b, outlineOffAlpha);
    outline.color = outlineOff;
  }

  public void OnPointerEnter(PointerEventData eventData)
  {
    hover(outlineOn);
  }

  public void OnPointerExit(PointerEventData eventData)
  {
    hover(outlineOff);
  }

  public void OnSelect(BaseEventData eventData)
  {
    hover(outlineOn);
  }

  public void OnDeselect(BaseEventData eventData)
  {
    hover(outlineOff);
  }

  private void hover(Color target)
  {
    // Only one fade runs at a time, so a quick enter then exit can't leave two coroutines pulling
    // the colour in opposite directions.
    StopAllCoroutines();
    StartCoroutine(animate(outline, target));
  }

  private IEnumerator animate(Image img, Color target)
  {
    while (img.color != target)
    {
      // With multiplier 10 at 60 frames per second, each frame closes about a sixth of the
      // remaining gap.
      img.color = Color.Lerp(img.color, target, Time.deltaTime * multiplier);
      yield return new WaitForEndOfFrame();
    }
  }
}
