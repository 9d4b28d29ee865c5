/*
 * Shows the current drop-off name in a HUD panel and changes it with a wipe that slides from x
 * -300 to 300 before the localized label switches to the new term. updateDropOff starts a wipe
 * only when the drop-off is null or its term differs from the label's current term.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DropOffHUD : MonoBehaviour
{
    public Image wipe;
    public CanvasGroup cGroup;

    [SerializeField] private I2.Loc.Localize dropOffLabel;
    [SerializeField] private Text dropOffName;

    private Vector3 start = new Vector3(-300, 0, 0);
    private Vector3 end = new Vector3(300, 0, 0);

    public float speedMultiplier = 100;


    void Start() {
        dropOffName.text = "";
    }

    public void resetDropOff()
    {
        dropOffLabel.Term = "";
        wipe.rectTransform.anchoredPosition = start;
    }

    public void updateDropOff(DropOff dropOff)
    {
        if(dropOff == null)
        {
            StartCoroutine(wipeEffect(""));
            return;
        }

        if (dropOff.dropOffTerm != dropOffLabel.Term)
        {
            StartCoroutine(wipeEffect(dropOff.dropOffTerm));
        }
    }
    
    public void setUiActive(bool isActive)
    {
        Helpers.CanvasGroupHelper.setActive(cGroup, isActive);
    }

    private IEnumerator wipeEffect(string term)
    {
        dropOffName.text = "";
        wipe.rectTransform.anchoredPosition = start;

        while (wipe.rectTransform.anchoredPosition.x < end.x)
        {
            // The wipe moves speedMultiplier units per second, so at 100 the 600-unit sweep takes
            // about six seconds.
            float newX = wipe.rectTransform.anchoredPosition.x + Time.deltaTime * speedMultiplier;
            Vector3 newPos = wipe.rectTransform.anchoredPosition;
            newPos.x = newX;
            wipe.rectTransform.anchoredPosition = newPos;

            yield return new WaitForEndOfFrame();
        }

        wipe.rectTransform.anchoredPosition = end;
        // An empty term, as from a null drop-off, leaves the name object hidden.
        dropOffName.gameObject.SetActive(term != "");
        dropOffLabel.Term = term;
    }
}
