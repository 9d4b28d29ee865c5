/*
 * Summarises a match from each registered player's Photon custom properties. isGameOver and
 * playersAlive read those properties directly. winningPlayer builds the PlayerReport list that
 * playerReports returns, so winningPlayer must run first, or playerReports fails on a null list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon.Realtime;
using Photon.Pun;

[System.Serializable]
public class MultiplayerStateReport
{
    Dictionary<Player, NetworkPlayer> players;
    List<PlayerReport> reports;
    public MultiplayerStateReport(Dictionary<Player, NetworkPlayer> players) {
        this.players = players;
    }

    public bool isGameOver() {
        bool onePlayerLeft = playersAlive() <= 1;
        return timeEnded() || onePlayerLeft;
    }

    public PlayerReport[] playerReports() {
        return reports.ToArray();
    }

    public PlayerReport winningPlayer() {
        // The local player is the starting candidate, so if no player is alive the local player's
        // report is returned.
        PlayerReport currentFarthestPlayer = new PlayerReport(PhotonNetwork.LocalPlayer);
        reports = new List<PlayerReport>();
        foreach (var p in players) {
            PlayerReport pr = new PlayerReport(p.Key);
            // A living player replaces the candidate when it has more segments or when the
            // candidate is dead, and ties keep the earlier player. For example, local dead with 5,
            // A alive with 3 and B alive with 7: A replaces local, then B wins.
            if (pr.isAlive() && (pr.segmentCount > currentFarthestPlayer.segmentCount || !currentFarthestPlayer.isAlive())) {
                currentFarthestPlayer = pr;
            }
            reports.Add(pr);
        }
        return currentFarthestPlayer;
    }

    private bool isPlayerStillInGame(Player player) {
        return player != null;
    }

    private bool timeEnded() {
        // Throws if the gameOver property is missing, because null cannot unbox to bool.
        return (bool)PhotonNetwork.CurrentRoom.CustomProperties[MultiplayerController.GAME_OVER_KEY];
    }

    public int playersAlive() {
        int aliveCount = 0;
        foreach (var p in players) {
            // Counts anyone whose cause is not PLAYER_LEFT. Players who STOPPED_MOVING still count
            // here, unlike in PlayerReport.isAlive.
            GameEndCause playerCause = (GameEndCause)p.Key.CustomProperties[BusStats.PLAYER_ALIVE_KEY];
            if (playerCause != GameEndCause.PLAYER_LEFT) {
                aliveCount++;
            }
        }
        return aliveCount;
    }
}
