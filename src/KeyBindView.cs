/*
 * Fades its canvas group in or out through a helper coroutine, with hiding using a faster rate
 * (20) than showing (10). It also empties contentRoot.
 */
using UnityEngine;

public class KeyBindView : MonoBehaviour
{
    [SerializeField] CanvasGroup cGroup;

    public Transform contentRoot; 
    private const float Multiplier = 10f;

    public void Show()
    {
        StartCoroutine(Helpers.CanvasGroupHelper.AnimateOpacity(this.cGroup, true, Multiplier));
    }

    /// <summary>
    /// Destroying while iterating the transform works because Unity defers Destroy until the end of
    /// the frame, so children stay in place during the loop.
    /// </summary>
    public void Clear()
    {
        foreach (Transform child in contentRoot)
        {
            Destroy(child.gameObject);
   
        }
    }
    
    public void Hide()
    {
        StartCoroutine(Helpers.CanvasGroupHelper.AnimateOpacity(this.cGroup, false, 20f));
    }
}
