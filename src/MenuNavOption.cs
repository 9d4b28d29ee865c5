using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuNavOption : MonoBehaviour
{
    public RectTransform highlight;
    public void showHighlight()
    {
        StopAllCoroutines();
        StartCoroutine(scaleAnim(1));
    }

    public void hideHighlight()
    {
        StopAllCoroutines();
        StartCoroutine(scaleAnim(0));
    }

    IEnumerator scaleAnim(int targetScale)
    {
        while (highlight.localScale.x != targetScale)
        {
            float newScale = Mathf.MoveTowards(highlight.localScale.x, targetScale, Time.deltaTime * 10);
            highlight.localScale = new Vector3(newScale, newScale, 1);
            yield return new WaitForEndOfFrame();
        }
        highlight.localScale = new Vector3(targetScale, targetScale, 1);
    }
}
