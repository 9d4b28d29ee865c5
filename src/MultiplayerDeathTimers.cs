/*
 * Keeps one death-timer row per opponent, keyed by user id, stacked downward under this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerDeathTimers : MonoBehaviour
{
    public GameObject deathTimerPrefab;
    float height = 100f;
    Dictionary<string, DeathTimerUI> opponentTimers;
    int count = 0;


    void Awake() {
        opponentTimers = new Dictionary<string, DeathTimerUI>();

    }

    void Start()
    {
        // The row spacing is taken from the prefab's height, replacing the default of 100.
        height = deathTimerPrefab.GetComponent<RectTransform>().sizeDelta.y;
    }

    public void updateOpponentTimer(string userId, float time) {
        DeathTimerUI opponentTimer;
        // Unknown user ids are ignored.
        if (opponentTimers.TryGetValue(userId, out opponentTimer)) {
            opponentTimers[userId].setOpponentTimer(time);
        }
    }

    /// <summary>
    /// The whole list is destroyed and rebuilt in array order, so rows are renumbered from the top
    /// after any change.
    /// </summary>
    public void updateTimerList(NetworkPlayer[] players) {
        this.clearList();
        foreach(NetworkPlayer player in players) {
            this.addOpponent(player.playerId, player.bus.busColor, player.segmentManager);
        }
    }

    void clearList() {
        var arr = new DeathTimerUI[opponentTimers.Count];
        opponentTimers.Values.CopyTo(arr, 0);
        for (int i = 0; i < arr.Length; i++) {
            Destroy(arr[i].gameObject);
        }

        opponentTimers = new Dictionary<string, DeathTimerUI>();
        count = 0;
    }

    void addOpponent(string userId, Color color, SegmentManager segmentManager) {
        count++;
        var obj = Instantiate(deathTimerPrefab, transform.position, Quaternion.identity, transform);
        var ui = obj.GetComponent<DeathTimerUI>();
        ui.setPlayerColor(color);
        ui.assignNetworkSegmentManager(segmentManager);
        // Dictionary.Add throws on a duplicate id within one rebuild.
        opponentTimers.Add(userId, ui);

        obj.transform.localPosition = calcPosition();
    }

    Vector3 calcPosition() {
        // The row number is 1-based: row 1 sits at y 0 and row 2 at -height. For example, with
        // height 100, row 3 is at -200.
        return new Vector3(0, ((count * -height) + (height)), 0);
    }
}
