/*
 * Serializable leaderboard entry with a name, date, length and time. CompareTo orders by length,
 * largest first, and returns 0 when lengths are equal. Sorting a list of these therefore puts the
 * longest entries first. Comparing with any other type throws.
 */
using UnityEngine;
using System;
[Serializable]
public class LeaderboardRecordData : IComparable {
    public string name;
    public string date;
    public int length;
    public int time;

    public LeaderboardRecordData(string name, int time, string date, int length) {
        this.name = name;
        this.date = date;
        this.length = length;
        this.time = time;
    }
    public int CompareTo(object otherRecord) {
        if (otherRecord is LeaderboardRecordData) {
            if ((otherRecord as LeaderboardRecordData).length > this.length) {
                return 1;
            } else if ((otherRecord as LeaderboardRecordData).length < this.length) {
                return -1;
            } else {
                return 0;
            }
        } else {
            throw new System.ArgumentException("Object is not a User");
        }
    }
}
