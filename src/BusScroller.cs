/*
 * Lets the player cycle through the buses unlocked at the current career credits and reports each
 * choice through onChosenBus. The unlocked list is built once in Start. The first unlocked bus is
 * announced after a one-second delay and again whenever the current bus button is clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BusScroller : MonoBehaviour {
    public BusPrefabs busPrefabs;
    public Button nextButton;
    public Button prevButton;
    public Button currentBusButton;

    private List<BusPrefab> unlockedBuses;
    private int currentBusIndex;

    public Image desiredColor;

    /// <summary>
    /// Starts as an empty delegate, so invoking it needs no null check.
    /// </summary>
    public System.Action<BusPrefab> onChosenBus = delegate (BusPrefab bus) { };

    void Start() {
        unlockedBusOptions();

        nextButton.onClick.AddListener(next);
        prevButton.onClick.AddListener(previous);
        currentBusButton.onClick.AddListener(setInitialBus);

        Invoke("setInitialBus", 1.0f);
    }

    public void setActive(bool isActive) {
        nextButton.interactable = isActive;
        prevButton.interactable = isActive;
        currentBusButton.interactable = isActive;
    }

    private void unlockedBusOptions() {
        unlockedBuses = new List<BusPrefab>(busPrefabs.prefabs).FindAll((busPrefab) => {
            return busPrefab.isUnlocked(CareerProgress.Career.CareerData.credits);
        });
    }

    private void next() {
        // Wraps around: with 3 unlocked buses, index 2 moves to 0.
        currentBusIndex = (currentBusIndex + 1 >= unlockedBuses.Count) ? 0 : currentBusIndex + 1;
        onChosenBus(unlockedBuses[currentBusIndex]);
    }

    private void previous() {
        // Wraps the other way: index 0 moves to the last bus.
        currentBusIndex = (currentBusIndex - 1 < 0) ? unlockedBuses.Count - 1 : currentBusIndex - 1;
        onChosenBus(unlockedBuses[currentBusIndex]);
    }

    private void setInitialBus() {
        onChosenBus(unlockedBuses[0]);
    }
}
