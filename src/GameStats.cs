/*
 * Holds serializable per-run statistics, and getScore turns segment count, play time and speed
 * into an integer.
 */
using UnityEngine;

[System.Serializable]
public class GameStats
{
    public float totalSpeed;
    public float playTime;
    public float busStopCount;
    public float dropOffCount;

    public int getScore(int busCount) {
        totalSpeed = Mathf.Max(0, totalSpeed);
        playTime = Mathf.Max(1, playTime);
        busCount = Mathf.Max(0, busCount);
        // getScore clamps the fields in place. For example, busCount 3, playTime 10.7 and
        // totalSpeed 400 give 15 + 20 + (int)(20/10.7)*5 = 40.
        return busCount * 5 + (int)playTime * 2 + (int)(Mathf.Sqrt(totalSpeed) / playTime) * 5;
    }

    public int playTimeInt() {
        return (int)playTime;
    }
}
