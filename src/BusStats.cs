/*
 * Adds per-player segment statistics to a Photon property table before it is sent. Each helper
 * reads the current values from the local player's CustomProperties and writes updated totals into
 * the given table, so those keys must already hold ints. The key strings are shared with
 * PlayerCommunicator and NetworkPlayer.
 */
using System.Collections;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;
public class BusStats
{
    public static void addSegments(Hashtable currentStats, int addedSegments)
    {
        Hashtable localStats = PhotonNetwork.LocalPlayer.CustomProperties;

        // Unboxing casts throw if a key is absent or not an int.
        int cumulSegmentCount = (int)localStats[TOTAL_SEGMENT_KEY];
        int currentMostSegment = (int)localStats[MOST_SEGMENT_KEY];


        // The total grows only by the gain over the last recorded count: 3 to 5 adds 2, while 5 to
        // 2 adds 0.
        currentStats.Add(TOTAL_SEGMENT_KEY, cumulSegmentCount + Mathf.Max(0, addedSegments - (int)localStats[SEGMENT_KEY]));
        currentStats.Add(SEGMENT_KEY, addedSegments);
        // Keeps the highest segment count seen so far.
        currentStats.Add(MOST_SEGMENT_KEY, Mathf.Max(addedSegments, currentMostSegment));
    }

    public static void addSegmentsDestroyed(Hashtable currentStats, int destroyedSegments)
    {
        int cumulativeSegmentDestroyed = (int)PhotonNetwork.LocalPlayer.CustomProperties[SEGMENTS_DESTROYED_KEY];
        // Hashtable.Add rejects a key already present, so each helper can fill a given table only
        // once.
        currentStats.Add(SEGMENTS_DESTROYED_KEY, cumulativeSegmentDestroyed + destroyedSegments);
    }

    public static void lostSegments(Hashtable currentStats, int segmentLost)
    {
        int cumulativeSegmentLost = (int)(PhotonNetwork.LocalPlayer.CustomProperties[TOTAL_SEGMENT_LOST_KEY]);
        currentStats.Add(TOTAL_SEGMENT_LOST_KEY, cumulativeSegmentLost + segmentLost);
        // The lost total accumulates, while the per-event key holds only this event's loss.
        currentStats.Add(SEGMENT_LOST_KEY, segmentLost);
    }

    public static readonly string SEGMENT_KEY = "segments";
    public static readonly string MOST_SEGMENT_KEY = "mostSegment";
    public static readonly string TOTAL_SEGMENT_KEY = "totalSegment";
    public static readonly string TOTAL_SEGMENT_LOST_KEY = "totalSegmentLost";
    public static readonly string SEGMENT_LOST_KEY = "segmentsLost";
    public static readonly string SEGMENTS_DESTROYED_KEY = "segmentsDestroyed";
    public static readonly string PLAYER_ALIVE_KEY = "isPlayerAlive";
    public static readonly string PLAYER_NAME = "playerName";
    public static readonly string DROP_OFF_COUNT_KEY = "dropOffCount";
    public static readonly string POWER_UP_COUNT_KEY = "powerUpCount";

}
