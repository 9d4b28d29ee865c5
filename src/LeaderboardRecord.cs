/*
 * UI row that shows one leaderboard entry's name, length and time in three Text fields;
 * populateValues takes its arguments in time, name, length order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardRecord : MonoBehaviour {
    public Text name;
    public Text length;
    public Text time;

    public void populateValues(String time, String name, String length) {
        this.name.text = name;
        this.length.text = length;
        this.time.text = time;
    }
}
