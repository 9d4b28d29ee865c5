/*
 * Holds one leaderboard entry's fields as strings, filled by JsonUtility from the record JSON.
 */
using UnityEngine;

public class DreamLoRecord {
    public string name;
    public string score;
    public string seconds;
    public string text;
    public string date;
}
