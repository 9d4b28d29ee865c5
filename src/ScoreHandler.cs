/*
 * Computes the single-player score from the static GameStats and the player bus's train count,
 * then saves it to career data and the map leaderboard. resetScore must run before getScore or
 * saveScore, because gameStats starts as null.
 */
using System;
using UnityEngine;
using CareerProgress;

public class ScoreHandler : MonoBehaviour
{
    public static ScoreHandler script;
    public static GameStats gameStats;

    void Awake() {
        script = this;
    }

    public int getScore() {
        return gameStats.getScore(busCount());
    }

    public void resetScore() {
        gameStats = new GameStats();
    }

    public void saveScore() {
        // Adds this run's score to credits and counts one more play, and passes the other career
        // fields through unchanged.
        var newData = new CareerData(
            Career.CareerData.name, 
            Career.CareerData.unlockedBuses,
            Career.CareerData.unlockedMaps,
            Career.CareerData.credits + getScore(),
            Career.CareerData.playCount+1
        );

        // Local time in a sortable year-first format.
        string timeOfPlay = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        LeaderboardRecordData data = new LeaderboardRecordData(Career.CareerData.name, gameStats.playTimeInt(), timeOfPlay, busCount());
        Career.Script.InsertMapScore(GameMaster.script.currentMap(), data);
        Career.Script.SaveCareer(newData);
    }

    public int busCount() {
        return GameStateHandler.script.playerBus.segmentManager.getTrainCount();
    }
}
