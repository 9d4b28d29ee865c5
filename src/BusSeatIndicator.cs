/*
 * Shows bus occupancy as a count, an animated fill bar and a full-bus sign. updateSeats sets the
 * target ratio, and Update eases the bar toward it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BusSeatIndicator : MonoBehaviour {
    public Image fill;
    public GameObject fullBusSign;
    private float ratio;

    [SerializeField] private TextMeshProUGUI passengerCount;
    [SerializeField] private TextMeshProUGUI passengerIcon;

    void Update() {
        // Moves at most half a unit per second, so going from empty to full takes two seconds.
        fill.fillAmount = Mathf.MoveTowards(fill.fillAmount, ratio, Time.deltaTime / 2);
    }

    public void setColor(Color color) {
        fill.color = color;
        passengerIcon.color = color;
    }

    public void resetFill(int max) {
        updateSeats(0, 0, max);
    }

    public void updateSeats(int delta, int curr, int max) {
        // For example, 15 of 20 seats gives 0.75.
        ratio = (float)curr / max;
        alertFullBus(ratio);
        passengerCount.text = string.Format("{0}", curr);
    }

    public void alertFullBus(float ratio) {
        fullBusSign.SetActive(ratio >= 1.0f);
    }
}
