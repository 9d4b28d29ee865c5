/*
 * Publishes the owning player's statistics to Photon player properties. Start caches the segment
 * manager, bus components and power-up manager, so it must run before beginTracking. beginTracking
 * resets every stat and then subscribes handlers that turn segment gains and losses, kills,
 * drop-offs and power-ups into property updates. Counters are read from the local player's cached
 * properties, incremented and written back. endTracking resets the stats again when the object is
 * destroyed.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;
public class PlayerCommunicator : MonoBehaviourPunCallbacks
{

    SegmentManager segmentManager;

    BusComponents components;
    PowerUpManager powerUpManager;
    // Start is called before the first frame update
    void Start()
    {
        this.segmentManager = GetComponent<SegmentManager>();
        this.components = GetComponent<TransitBus>().components;
        this.powerUpManager = GetComponent<PowerUpManager>();
    }

    public void beginTracking()
    {
        // Only the owner tracks, so each player publishes only their own stats.
        if (photonView.IsMine)
        {
            this.initializeBusStats();
            // The added-segment event and the lost-segment event route to the one- and
            // two-argument overloads.
            this.components.events.onAddSegmentCallback += (a) => { this.propagateSegmentCount(a); };
            this.components.events.onLoseSegmentCallback += (a, b) => { this.propagateSegmentCount(a, b); };
            this.segmentManager.onKillSegmentCallback += (id, a) => { this.propagateKillCount(id, a); };
            this.components.events.foundDropOffCallback += (a, b, c) =>
            {
                this.propagateDropOffCount();
            };

            this.powerUpManager.earnPowerUpCallback += (name) =>
            {
                this.propagatePowerUpCount();
            };
        }
    }

    public void endTracking()
    {
        if (photonView.IsMine)
        {
            this.initializeBusStats();
        }
    }

    private void propagateDropOffCount()
    {
        // Reads the cached value, so this relies on the key already set by initializeBusStats.
        int currentDropOffCount = (int)PhotonNetwork.LocalPlayer.CustomProperties[BusStats.DROP_OFF_COUNT_KEY];

        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        hashtable.Add(BusStats.DROP_OFF_COUNT_KEY, currentDropOffCount + 1);

        PhotonNetwork.LocalPlayer.SetCustomProperties(hashtable);
    }

    private void propagateSegmentCount(int segments)
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        BusStats.addSegments(
            hashtable,
            segments
        );
        PhotonNetwork.LocalPlayer.SetCustomProperties(hashtable);
    }

    private void propagateSegmentCount(int segments, int segmentLost)
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        // Both helpers write different keys into one table, so one update carries the segment and
        // loss stats together.
        BusStats.addSegments(
            hashtable,
            segments
        );

        BusStats.lostSegments(
            hashtable,
            segmentLost
        );

        PhotonNetwork.LocalPlayer.SetCustomProperties(hashtable);
    }

    private void propagateKillCount(string killerId, int segments)
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        // Adds the segments to the destroyed total.
        BusStats.addSegmentsDestroyed(
            hashtable,
            segments
        );
        PhotonNetwork.LocalPlayer.SetCustomProperties(hashtable);
    }

    public void propagatePlayerDead(GameEndCause cause)
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        hashtable.Add(BusStats.PLAYER_ALIVE_KEY, cause);
        // Writes to this view's owner rather than LocalPlayer.
        photonView.Owner.SetCustomProperties(hashtable);
    }

    public void propagatePowerUpCount()
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();

        int currentPowerUpCount = (int)PhotonNetwork.LocalPlayer.CustomProperties[BusStats.POWER_UP_COUNT_KEY];
        hashtable.Add(BusStats.POWER_UP_COUNT_KEY, currentPowerUpCount + 1);
        PhotonNetwork.LocalPlayer.SetCustomProperties(hashtable);
    }


    /// <summary>
    /// Every counter key must exist before the increment methods cast it to int.
    /// </summary>
    private void initializeBusStats()
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        hashtable.Add(BusStats.SEGMENT_KEY, 0);
        hashtable.Add(BusStats.MOST_SEGMENT_KEY, 0);
        hashtable.Add(BusStats.TOTAL_SEGMENT_KEY, 0);
        hashtable.Add(BusStats.TOTAL_SEGMENT_LOST_KEY, 0);
        hashtable.Add(BusStats.SEGMENT_LOST_KEY, 0);
        hashtable.Add(BusStats.SEGMENTS_DESTROYED_KEY, 0);
        // 0 is written as the starting value of the alive key, which NetworkPlayer reads as a
        // GameEndCause.
        hashtable.Add(BusStats.PLAYER_ALIVE_KEY, 0);
        hashtable.Add(BusStats.PLAYER_NAME, PhotonNetwork.LocalPlayer.NickName);
        hashtable.Add(BusStats.DROP_OFF_COUNT_KEY, 0);
        hashtable.Add(BusStats.POWER_UP_COUNT_KEY, 0);

        PhotonNetwork.LocalPlayer.SetCustomProperties(hashtable);
    }
}
