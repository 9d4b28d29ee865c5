/*
 * Displays a bus count as text, tints its icon, and shows or hides the whole widget through a
 * canvas group. Callers push every value, since Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BusCountUI : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI busCount;

    [SerializeField]
    private TextMeshProUGUI busCountIcon;

    public CanvasGroup group;

    public void updateBusCount(int total)
    {
        busCount.text = string.Format("{0}", total);
    }

    public void SetColor(Color color)
    {
        busCountIcon.color = color;
    }

    public void resetBusCount()
    {
        busCount.text = "0";
    }

    void Update()
    {
    }

    public void show(bool isShow)
    {
        Helpers.CanvasGroupHelper.setActive(group, isShow);
    }
}
