/*
 * Takes a snapshot of one Photon player's match stats from their custom properties at
 * construction. Every int and cause key must be present with its expected type, or the casts
 * throw.
 */
using System.Collections;
using UnityEngine;
using Photon.Realtime;
using Photon.Pun;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

[System.Serializable]
public class PlayerReport
{
    public string id;
    public string playerName;
    public int segmentCount;
    public int mostSegmentCount;
    public int totalSegmentCount;
    public int totalSegmentLost;
    public int totalSegmentDestroyed;
    public int totalPowerUpCount;
    public int dropOffCount;
    public GameEndCause cause;
    public bool isLocalPlayer;
    

    public PlayerReport(Player player) {
        Hashtable customProps = player.CustomProperties;

        id = player.UserId;
        cause = (GameEndCause)customProps[BusStats.PLAYER_ALIVE_KEY];

        segmentCount = (int)customProps[BusStats.SEGMENT_KEY];
        mostSegmentCount = (int)customProps[BusStats.MOST_SEGMENT_KEY];
        totalSegmentCount = (int)customProps[BusStats.TOTAL_SEGMENT_KEY];
        totalSegmentLost = (int)customProps[BusStats.TOTAL_SEGMENT_LOST_KEY];
        totalSegmentDestroyed = (int)customProps[BusStats.SEGMENTS_DESTROYED_KEY];
        dropOffCount = (int)customProps[BusStats.DROP_OFF_COUNT_KEY];
        totalPowerUpCount = (int)customProps[BusStats.POWER_UP_COUNT_KEY];

        // Set when this report describes this client's own player.
        isLocalPlayer = PhotonNetwork.LocalPlayer == player;
        // A reference cast, so a missing name gives null instead of throwing.
        playerName = (string)customProps[BusStats.PLAYER_NAME];
    }

    public bool isAlive() {
        // Both leaving and stopping count as dead.
        return cause != GameEndCause.PLAYER_LEFT && cause != GameEndCause.STOPPED_MOVING;
    }

    public void updateTotalPowerUps(PowerUpNames name) {
        // The count goes up by one whatever name is passed.
        totalPowerUpCount++;
    }
}
