/*
 * Holds mutable match data shared by MultiplayerController and its states: the current state name,
 * timers, the game clock coroutine and the map from Photon players to their NetworkPlayer objects.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class MultiplayerState
{
    // network game
    public readonly float endTimerReset = 1;
    public float endTimerCurr;
    public bool isKillBox;
    public Dictionary<Player, NetworkPlayer> players;
    public float preStartReadyTime;
    public float respawnTimeLeft;
    public IEnumerator gameClockCoroutine;
    public NetworkGameStateNames current;
    public bool triggerStartGame;

    public MultiplayerState() {
        players = new Dictionary<Player, NetworkPlayer>();
        preStartReadyTime = MultiplayerConfig.GAME_START_COUNT_DOWN;
        endTimerCurr = endTimerReset;
    }

    public bool isGameOver() {
        return current == NetworkGameStateNames.End;
    }

    /// <summary>
    /// Names come from the room's Photon player list rather than from players, so they can include
    /// people without a NetworkPlayer. The order follows how the room dictionary enumerates.
    /// </summary>
    public string[] getPlayerNames() {
        int lengthOfPlayers = PhotonNetwork.CurrentRoom.Players.Count;
        string[] names = new string[lengthOfPlayers];

        int count = 0 ;
        foreach (KeyValuePair<int, Player> p in PhotonNetwork.CurrentRoom.Players) {
            names[count] = p.Value.NickName;
            count ++;
        }
        return names;
    }

    public NetworkPlayer[] getExistingPlayers() {
        // Copies the values into a new array, so resizing or reordering that array leaves the
        // dictionary untouched.
        NetworkPlayer[] existingPlayers = new NetworkPlayer[players.Count];
        players.Values.CopyTo(existingPlayers, 0);
        return existingPlayers;
    }
}
