/*
 * Runs a Photon match as a state machine of NetworkGameState objects keyed by
 * NetworkGameStateNames. bootstrap must run before Start: it creates the shared MultiplayerState,
 * binds input and the fly camera, and gets the state map from the game mode handler, starting in
 * PreStart. Start then enters that state, and Update calls its loop on every frame. Photon
 * callbacks for departing players and changed room properties lead to endGameCheck, which builds a
 * MultiplayerStateReport and switches to End when the game is over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using Rewired;
using ExitGames.Client.Photon;
using Player = Photon.Realtime.Player;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MultiplayerController : MonoBehaviourPunCallbacks
{
    public static readonly string GAME_OVER_KEY = "gameOver";
    public static MultiplayerController script;

    [Header("Assign In Inspector")]
    [HideInInspector] public NetworkCamera cam;
    /// <summary>
    /// Taken from the camera object in bootstrap and kept disabled until activateFlyCam switches it
    /// on.
    /// </summary>
    private FlyCam flyCam;
    public NetworkPlayerFactory playerFactory;
    public MultiplayerState state { get; private set;}

    private NetworkGameState currentState;
    private Dictionary<NetworkGameStateNames, NetworkGameState> stateMap;

    public Action<MultiplayerStateReport> onGameEndCallback;

    public Action onGameStart = () => {};
    public Action onQueueStart = () => {};
    public Action onDeathStart = () => {};

    public Action<string> onChangeMasterClient = (id) => {};
    public Action<NetworkPlayer, MultiplayerState> onAddPlayer = (player, state) => {};
    public Action<string, MultiplayerState> onRemovePlayer = (id, state) => {};

    public Action onEnterFlyCam = () => {};
    public Action onLeaveFlyCam = () => {};

    public int gameTime;
    
    public MultiplayerStateReport report;
    public MultiplayerPrefabs prefabs;
    public BusHealthCheck busHealth;
    public Rewired.Player player;
    public ScenePrefabConfigs scenePrefabConfigs;

    void Awake() {
        // Only the first instance is stored. Later instances leave script unchanged and stay
        // alive.
        if (!script) {
            script = this;
            return;
        }
    }

    public void bootstrap(NetworkCamera camera, M_GameModeHandler gameModeHandler) {
        MultiplayerHUD.script.AssignGamePlayCallbacks(this);

        player = ReInput.players.GetPlayer(0);
        // Enables all maps in category 0 for Rewired player 0.
        player.controllers.maps.SetMapsEnabled(true, 0);
        playerFactory = new NetworkPlayerFactory();
        state = new MultiplayerState();

        cam = camera;
        flyCam = cam.GetComponent<FlyCam>();
        flyCam.enabled = false;

        // The map returned by initialize must contain PreStart, or assignStateMap throws.
        assignStateMap(gameModeHandler.initialize(this, state));
    }

    void Start()
    {
        currentState.enter();
    }

    void Update()
    {
        currentState.loop();
    }

    public void updateState(NetworkGameStateNames state) {
        // The old state exits first, the new name is recorded, and then the new state enters. A
        // name missing from the map throws after the old state has already exited.
        currentState.exit();
        currentState = stateMap[state];
        this.state.current = state;
        currentState.enter();
    }

    public RoomOptionData getRoomOptions() {
        // The value-type casts on room custom properties throw if a key is missing.
        return new RoomOptionData() {
            name = PhotonNetwork.CurrentRoom.Name,
            playerCount = PhotonNetwork.CurrentRoom.MaxPlayers,
            sceneName = (string)PhotonNetwork.CurrentRoom.CustomProperties["scene"],
            gameTimeSec = (int)PhotonNetwork.CurrentRoom.CustomProperties["gameTimeSec"],
            targetLength = (int)PhotonNetwork.CurrentRoom.CustomProperties["targetLength"],
            gameMode = (GameMode)PhotonNetwork.CurrentRoom.CustomProperties["gameMode"],
        };
    }

    public void LeaveRoom() {
        PhotonNetwork.LeaveRoom();
    }

    public void resetBusDeathTimer() {
        // Restores the countdown to endTimerReset, which is 1.
        state.endTimerCurr = state.endTimerReset;
    }

    public void addPlayer(Player photonPlayer, NetworkPlayer player) {
        // Dictionary.Add throws on a duplicate, so each Photon player can be registered only once.
        state.players.Add(photonPlayer, player);
        onAddPlayer.Invoke(player, state);
    }

    void assignStateMap(Dictionary<NetworkGameStateNames, NetworkGameState> stateMap) {
        this.stateMap = stateMap;
        currentState = stateMap[NetworkGameStateNames.PreStart];
    }

    public Transform getSpawnLocationForPlayer(string playerId) {
        // Returns the spawn point at the player's index in PlayerList. If the id is not found or
        // the index is past the last point, it falls back to point 0; for example, the third
        // player with two points gets point 0.
        for(int i = 0; i < PhotonNetwork.PlayerList.Length; i++) {
            bool isEnoughRespawnPoints = i < PlayerSpawnPoints.spawnPoints.Length;
            if(PhotonNetwork.PlayerList[i].UserId == playerId && isEnoughRespawnPoints) {
                return PlayerSpawnPoints.spawnPoints[i];
            }
        }
        return PlayerSpawnPoints.spawnPoints[0];
    }

    public void activateFlyCam(bool isActive) {
        // The event is chosen before the toggle and raised after the camera has switched.
        Action callback = isActive ? onEnterFlyCam : onLeaveFlyCam;
        flyCam.enabled = isActive;
        callback();
    }
    
    void endGame() {
        StopCoroutine(state.gameClockCoroutine);
        updateState(NetworkGameStateNames.End);
    }
    
    /* ---------------------- */
    /*     NETWORK METHODS    */
    /* ---------------------- */
    public override void OnMasterClientSwitched(Player newMasterClient) {
        // Listeners receive only the UserId of the new master client.
        onChangeMasterClient.Invoke(newMasterClient.UserId);
    }

    public override void OnPlayerLeftRoom(Player otherPlayer) {
        // Departures after the match has ended are ignored.
        if(state.current == NetworkGameStateNames.End) {
            return;
        }
        
        // Throws if the player was never added through addPlayer.
        NetworkPlayer otherNetworkPlayer = state.players[otherPlayer];
        // In Queue the leaver is removed entirely. While Driving, their bus is reported dead with
        // PLAYER_LEFT and their entry stays in players.
        if (state.current == NetworkGameStateNames.Queue) {
            removePlayerCompletely(otherPlayer, otherNetworkPlayer);
        } 
        else if(state.current == NetworkGameStateNames.Driving) {
            otherNetworkPlayer.GetComponent<PlayerCommunicator>().propagatePlayerDead(GameEndCause.PLAYER_LEFT);
        }

        // Raised in every state except End.
        onRemovePlayer.Invoke(otherPlayer.UserId, state);
    }

    public void confirmLeaveGame() {
        if (PhotonNetwork.IsConnected) {
            PhotonNetwork.LeaveRoom();
            // Leaves the room and loads the lobby scene together, and does nothing when not
            // connected.
            PhotonNetwork.LoadLevel(scenePrefabConfigs.getScenePrefab(MapNames.Map.MULTIPLAYER_LOBBY).sceneName);
        }
    }

    void removePlayerCompletely(Player photonPlayerThatLeft, NetworkPlayer playerThatLeft) {
        // The segments are reset before the object is destroyed locally.
        playerThatLeft.bus.components.segmentManager.resetAllSegments();
        Destroy(playerThatLeft.gameObject);
        state.players.Remove(photonPlayerThatLeft);

        // Only the master client also destroys the object across the network.
        if(PhotonNetwork.IsMasterClient) {
            // photon destroy requires ownership
            playerThatLeft.photonView.RequestOwnership();
            PhotonNetwork.Destroy(playerThatLeft.gameObject);
        }
    }

    public override void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged)
    {
        // find changes then End game
        if(propertiesThatChanged.ContainsKey(MultiplayerController.GAME_OVER_KEY)) {
            string s = "";
            foreach(string key in propertiesThatChanged.Keys) {
                s += key + ": " + propertiesThatChanged[key] + "\n";
            }
            
            // Reached only when the changed properties include GAME_OVER_KEY.
            endGameCheck();
        }
    }

    public void endGameCheck() {
        // No check runs while queuing or after End, so End is entered at most once through this
        // path.
        if(state.current == NetworkGameStateNames.Queue || state.current == NetworkGameStateNames.End) {
            return;
        }
        // A fresh report replaces any earlier one in report.
        report = new MultiplayerStateReport(state.players);
        // The game is over when the room's gameOver flag is set or when at most one registered
        // player has not left.
        if(report.isGameOver()) {
            endGame();
        }
    }
}

/// <summary>
/// An asset holding multiplayer prefabs, which can be created from Unity's Create menu.
/// </summary>
[CreateAssetMenu(fileName = "MultiplayerPrefabs", menuName = "MultiplayerPrefabs")]
public class MultiplayerPrefabs : ScriptableObject
{
    public GameObject miniMapCamera;
}
