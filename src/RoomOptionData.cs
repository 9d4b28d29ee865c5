/*
 * Holds the settings for creating or describing a multiplayer room. The defaults are the Paris
 * map, multiplayer mode, target length 300 and a random four-digit name.
 */
using UnityEngine;

public class RoomOptionData
{
    public int playerCount;
    public int gameTimeSec;
    public string name;
    public string sceneName;
    public int targetLength;
    public GameMode gameMode;

    public RoomOptionData(int gameTimeSec, int playerCount) {
        this.gameTimeSec = gameTimeSec;
        this.playerCount = playerCount;
        name = getRandomRoomName();
        sceneName = "map_Paris";
        gameMode = GameMode.Multiplayer;
        targetLength = 300;
    }

    /// <summary>
    /// Also defaults to 180 seconds and two players. MultiplayerController overwrites these
    /// defaults through an object initializer.
    /// </summary>
    public RoomOptionData() {
        gameTimeSec = 180;
        playerCount = 2;
        name = getRandomRoomName();
        targetLength = 300;
        sceneName = "map_Paris";
        gameMode = GameMode.Multiplayer;
        targetLength = 300;
    }

    public string getRandomRoomName() {
        // The integer Range excludes 10000, so names run from 1000 to 9999.
        return string.Format("{0}", UnityEngine.Random.Range(1000, 10000));
    }

    public void updateGameTime(int gameTimeSec) {
        this.gameTimeSec = gameTimeSec;
    }

    public void updatePlayerCount(int playerCount) {
        this.playerCount = playerCount;
    }
}
