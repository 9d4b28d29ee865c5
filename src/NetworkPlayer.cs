/*
 * Network glue for one player's bus on a Photon object. Awake marks the local instance or, for
 * remote copies, disables driving and boost, then applies the owner's current properties at once.
 * Start's coroutine waits for MultiplayerController, registers with it and, for the owned object,
 * publishes the bus color and forwards honks as RPCs. Player property updates carry bus color,
 * death timer and end cause, each filtered to this object's owner. Segment gains and the start
 * signal arrive as RPCs sent to all clients.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using Photon.Pun.UtilityScripts;
using Photon.Realtime;
using UnityEngine;

public class NetworkPlayer : MonoBehaviourPunCallbacks
{

    private readonly string BUS_COLOR_KEY = "busColor";
    private readonly string DEATH_TIMER_KEY = "deathTimer";
    /// <summary>
    /// Receives the owner's UserId and the remaining time whenever the death timer property
    /// changes.
    /// </summary>
    public Action<string, float> onUpdateDeathTimers = (string playerId, float remainingTime) => { };

    public Action onDestroyCallback = () => { };
    public static NetworkPlayer LocalPlayerInstance;

    public SegmentManager segmentManager;

    private MultiplayerController controller;

    public TransitBus bus;

    public PowerUpManager powerUpManager;

    public string playerId;

    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        // Objects are named by the owner's UserId.
        this.gameObject.name = photonView.Owner.UserId;

        PhotonRigidbodyView rbview = GetComponent<PhotonRigidbodyView>();
        rbview.m_TeleportEnabled = true;
        // Remote copies more than 3 units out of place snap to the synced position instead of
        // sliding there.
        rbview.m_TeleportIfDistanceGreaterThan = 3f;

        // Outside a room every object is treated as local.
        if (photonView.IsMine || PhotonNetwork.CurrentRoom == null)
        {
            LocalPlayerInstance = this;
            PhotonNetwork.LogLevel = PunLogLevel.ErrorsOnly;
        }
        else
        {
            // Remote copies are moved only by synced data, not by local input.
            GetComponent<NetworkDrive>().enabled = false;
            GetComponent<NetworkBoost>().enabled = false;
        }

        this.segmentManager = GetComponent<SegmentManager>();
        this.bus = GetComponent<TransitBus>();
        this.powerUpManager = GetComponent<PowerUpManager>();

        // Offline mode uses a fixed id; honk RPCs match against the owner's UserId instead.
        this.playerId = PhotonNetwork.OfflineMode ? "local-player" : photonView.Owner.UserId;
        // Applies properties set before this object existed, since only later changes raise the
        // callback.
        OnPlayerPropertiesUpdate(photonView.Owner, photonView.Owner.CustomProperties);
    }

    private void OnDestroy()
    {
        if (photonView.IsMine)
        {
            GetComponent<PlayerCommunicator>().endTracking();
        }
    }

    IEnumerator waitForController()
    {
        // Polls each frame until the controller singleton exists.
        yield return new WaitUntil(() => { return MultiplayerController.script != null; });
        this.controller = MultiplayerController.script;
        this.controller.addPlayer(photonView.Owner, this);


        // Only the owning client publishes its color and relays honks.
        if ((PhotonNetwork.IsConnected || PhotonNetwork.OfflineMode) && photonView.IsMine)
        {
            this.propagateBusProperties();

            this.bus.sounds.events.onStartHonk += (rand) =>
            {
                // Others only, since the local bus already plays its own honk.
                photonView.RPC("playHonkRPC", RpcTarget.Others, this.playerId, rand);
            };

            this.bus.sounds.events.onEndHonk += () =>
            {
                photonView.RPC("stopHonkRPC", RpcTarget.Others, this.playerId);
            };
        }
    }

    // Start is called on the frame when a script is enabled just before any of the Update methods are called the first time.
    void Start()
    {
        StartCoroutine(waitForController());
    }

    // Update is called every frame.
    void Update()
    {
        bool isMine = photonView.IsMine;
    }

    public void propagateFoundDropOff()
    {
        if (!photonView.IsMine) return;
        // Computed before the reset below, the same way as Bus.foundDropOff.
        int numSegments = (int)(bus.passengerCount / MultiplayerConfig.PASSENGERS_TO_SEGMENT);
        // Sent to all clients, the sender included, so every copy of this bus grows.
        photonView.RPC("addSegmentRPC", RpcTarget.All, this.playerId, numSegments);

        int max = (this.bus.components.segmentManager.getTrainCount() + 1) * MultiplayerConfig.PASSENGER_CAPACITY_PER_SEGMENT;
        // Fires before the reset so listeners get the dropped-off count.
        this.bus.components.events.foundDropOffCallback(0, this.bus.passengerCount, max);
        this.bus.resetPassengers();

    }

    [PunRPC]
    public void addSegmentRPC(string otherId, int count)
    {
        // Each client matches the id to pick this player's copy.
        if (this.playerId == otherId)
        {
            // Uses the second colored material, which TransitBus creates once its color is known.
            segmentManager.createXSegments(count, this.bus.sharedMaterialInstances[1]);
        }
    }

    public void triggerStartGame()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            // Only the master client starts the game; the RPC reaches it too.
            photonView.RPC("receiveTriggerStart", RpcTarget.All);
        }
    }

    [PunRPC]
    public void receiveTriggerStart()
    {
        // Uses the controller assigned by waitForController.
        this.controller.state.triggerStartGame = true;
    }

    [PunRPC]
    public void playHonkRPC(string playerId, float rand)
    {
        if (playerId == this.photonView.Owner.UserId)
        {
            this.bus.sounds.playHonk(rand);
        }
    }

    [PunRPC]
    public void stopHonkRPC(string playerId)
    {
        if (playerId == this.photonView.Owner.UserId)
        {
            this.bus.sounds.stopHonk();
        }
    }

    private void propagateBusProperties()
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        // Published as the result of colorToInt, which receiveBusColor reads back as an int array.
        hashtable.Add(
            BUS_COLOR_KEY,
            Helpers.ColorHelper.colorToInt(BusFactory.script.busColor)
        );

        PhotonNetwork.LocalPlayer.SetCustomProperties(hashtable);
    }

    public override void OnPlayerPropertiesUpdate(Photon.Realtime.Player targetPlayer, ExitGames.Client.Photon.Hashtable changedProps)
    {
        // The callback fires for every player's change, so each object handles only its owner's.
        if (this.photonView.Owner == targetPlayer)
        {
            this.receiveBusColor(changedProps);
            this.receiveDeathTimer(changedProps);
            this.receivePlayerDead(changedProps);
        }
    }

    public void propagateDeathTimer(float remainingTime)
    {
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        hashtable.Add(
            DEATH_TIMER_KEY,
            remainingTime
        );

        PhotonNetwork.LocalPlayer.SetCustomProperties(hashtable);
    }

    private void receiveDeathTimer(ExitGames.Client.Photon.Hashtable changedProps)
    {
        if (changedProps.ContainsKey(DEATH_TIMER_KEY))
        {
            // The value must arrive as a float.
            float remainingTime = (float)changedProps[DEATH_TIMER_KEY];
            this.onUpdateDeathTimers(this.photonView.Owner.UserId, remainingTime);
        }
    }

    private void receiveBusColor(ExitGames.Client.Photon.Hashtable changedProps)
    {
        if (changedProps.ContainsKey(BUS_COLOR_KEY))
        {
            int[] asInt = (int[])changedProps[BUS_COLOR_KEY];
            this.bus.busColor = Helpers.ColorHelper.intToColor(asInt);
        }
    }

    private void receivePlayerDead(ExitGames.Client.Photon.Hashtable changedProps)
    {
        if (changedProps.ContainsKey(BusStats.PLAYER_ALIVE_KEY))
        {
            GameEndCause endCause = (GameEndCause)changedProps[BusStats.PLAYER_ALIVE_KEY];
            // Any cause other than TIME_END and NULL destroys the bus.
            if (endCause != GameEndCause.TIME_END && endCause != GameEndCause.NULL)
            {
                Debug.Log("player death cause: " + endCause.ToString() + ". id: " + photonView.Owner.UserId);
                this.bus.components.busDie();
            }

            // Any cause other than NULL, TIME_END included, asks the controller to check whether
            // the game has ended.
            if (endCause != GameEndCause.NULL && this.controller != null)
            {
                this.controller.endGameCheck();
            }
        }
    }
}
