/*
 * Drives the multiplayer lobby scene over Photon. It connects, picks a nickname, joins the lobby,
 * and mirrors the lobby's room list into a local cache and into LobbyRoomManager's buttons. It
 * also creates, joins and leaves rooms. createRoomConfig holds the settings used for a new room,
 * and that room's custom properties carry the scene and game mode that OnJoinedRoom reads back to
 * load the level. It also colors the lobby bus and opens the RebindController overlay, reselecting
 * the controls button when that overlay closes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Helpers;
using Steamworks;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class LobbyManager : MonoBehaviourPunCallbacks
{
    public static LobbyManager script;

    [SerializeField] [Tooltip("The UI Label to inform the user that the connection is in progress")]
    private CanvasGroup progress;

    // we want to be able to avoid creating room with same name
    private List<RoomInfo> roomList;
    /// <summary>
    /// Reused for every room this client creates; createAndJoinRoom rewrites its size, visibility,
    /// openness and properties each time.
    /// </summary>
    private RoomOptions defaultRoomOptions;
    [SerializeField] [Tooltip("The maximum number of players per room. When a room is full, it can't be joined by new players, and so new room will be created")]
    public LobbyRoomManager roomManager;

    public Button exitToDesktop;
    public Button settings;
    public Button backToMainMenu;
    public Text playerName;

    public Image desiredColor;
    public NetworkSegment lobbyBus;
    public Button[] buttonOnRightGoToRoomList;
    public Material sourceDynamicMat;
    public Material sharedDynamicMat;
    private EventSystem eventSystem;
    private Rewired.Player player;
    /// <summary>
    /// Set as PhotonNetwork.GameVersion before connecting, so this client only meets clients using
    /// the same value.
    /// </summary>
    private string gameVersion = "1";

    #region RoomOption
    /// <summary>
    /// createRoomConfig starts from the first entries, so a new room defaults to 180 seconds and 2
    /// players.
    /// </summary>
    private static int[] gameTimeValues = new int[] {180, 300, 420};
    private static int[] playerCountValues = new int[] {2, 3, 4};

    public RoomOptionData createRoomConfig;

    public Button controlsButton;

    #endregion

    private void Awake()
    {
        // Only the first instance becomes the static script and sets up the Photon options and
        // room cache; later instances destroy their GameObject.
        if (!script)
        {
            script = this;
        
            PhotonNetwork.LogLevel = PunLogLevel.ErrorsOnly;
            defaultRoomOptions = new RoomOptions();

            defaultRoomOptions.IsVisible = true;
            defaultRoomOptions.MaxPlayers = 2; // overridden
            defaultRoomOptions.PublishUserId = true;
            defaultRoomOptions.CleanupCacheOnLeave = false;

            roomList = new List<RoomInfo>();
        }
        else
        {
            Destroy(gameObject);
        }

        createRoomConfig = new RoomOptionData(gameTimeValues[0], playerCountValues[0]);
        // Copies the source material so recoloring the bus never changes sourceDynamicMat itself.
        sharedDynamicMat = new Material(sourceDynamicMat);
        eventSystem = FindObjectOfType<EventSystem>();
        CursorHelper.lockCursor(false);
        
    }

    private void Update()
    {
        if (player.GetButtonDown("UICancel"))
        {
            if (RebindController.Instance.IsOpen)
            {
                RebindController.Instance.Hide();
            }
        }
    }

    void Start()
    {
        player = Rewired.ReInput.players.GetPlayer(0);
        desiredColor.color = ColorHelper.getRandomColor();
        onChangeColor(desiredColor.color);
        assignOptions();
        connect();
        GameMaster.gameModeConfig.gameMode = GameMode.M_Pacifist;

        controlsButton.onClick.AddListener(OpenControlMappings);
    }

    private void OnDestroy()
    {
        // Drops the handler added in OpenControlMappings so the overlay does not call into this
        // destroyed lobby.
        RebindController.Instance.OnCloseView -= SelectControlButton;
    }

    public void onChangeColor(Color color)
    {
        sharedDynamicMat.color = desiredColor.color;
        BusFactory.script.busColor = desiredColor.color;
        lobbyBus.applyDynamicMaterial(sharedDynamicMat);
    }


    private void OpenControlMappings()
    {
        // Removing before adding keeps exactly one subscription however often the overlay is
        // opened.
        RebindController.Instance.OnCloseView -= SelectControlButton;
        RebindController.Instance.OnCloseView += SelectControlButton;
        RebindController.Instance.Show();
    }

    private void SelectControlButton()
    {
        controlsButton.Select();
        // OnSelect(null) runs the button's select handler directly so it also takes on its
        // selected look.
        controlsButton.OnSelect(null);
    }

    private void updateNavButtons(Button menuItem, Button target)
    {
        // Replaces the button's navigation: down leads to target, left and right are kept, and up
        // is left unset, so any earlier up link is dropped.
        Navigation nav = new Navigation();
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnDown = target;
        nav.selectOnLeft = menuItem.navigation.selectOnLeft;
        nav.selectOnRight = menuItem.navigation.selectOnRight;

        menuItem.navigation = nav;
    }

    private void assignOptions()
    {
        exitToDesktop.onClick.AddListener(GameMaster.script.quit);
        settings.onClick.AddListener(SettingsUI.Script.turnOnMenu);
        backToMainMenu.onClick.AddListener(goToMainMenu);
    }

    public void joinRandomRoom()
    {
        // When offline this only starts connecting; OnConnectedToMaster then joins the lobby, and
        // no random join follows here.
        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.JoinRandomRoom();
        }
        else
        {
            PhotonNetwork.GameVersion = this.gameVersion;
            PhotonNetwork.ConnectUsingSettings();
        }
    }

    public void createAndJoinRoom(bool isPrivate = false)
    {
        // Nothing happens when offline or when a room with this name is in the cached list; that
        // check only knows rooms seen in lobby updates.
        if (PhotonNetwork.IsConnected)
        {
            if (isRoomNameExist(createRoomConfig.name))
            {
                return;
            }

            LoadingScreen.script.fadeIn(0.2f);
            // With no override this is createRoomConfig.playerCount, 2 by default.
            defaultRoomOptions.MaxPlayers = MultiplayerConfig.IS_OVERRIDE_ROOM_SIZE
                ? (byte) MultiplayerConfig.OVERRIDE_ROOM_SIZE
                : (byte) createRoomConfig.playerCount;
            defaultRoomOptions.IsVisible = !isPrivate;
            // Rooms are created closed; purgeDeadRooms removes listed rooms whose IsOpen is false,
            // so this room stays off lobby lists while closed.
            defaultRoomOptions.IsOpen = false;

            Hashtable roomProperties = new Hashtable();
            roomProperties.Add("scene", createRoomConfig.sceneName);
            roomProperties.Add("gameTimeSec", createRoomConfig.gameTimeSec);
            roomProperties.Add("gameMode", createRoomConfig.gameMode);
            roomProperties.Add("targetLength", createRoomConfig.targetLength);
            roomProperties.Add(MultiplayerController.GAME_OVER_KEY, true);
            defaultRoomOptions.CustomRoomProperties = roomProperties;
            // Only these three keys reach lobby listings, and they are the ones
            // LobbyRoomManager.addOrUpdateRoom reads; targetLength and the game-over flag are seen
            // only inside the room.
            defaultRoomOptions.CustomRoomPropertiesForLobby = new[]
            {
                "scene", "gameTimeSec",
                "gameMode"
            };
            PhotonNetwork.CreateRoom(createRoomConfig.name, defaultRoomOptions);
        }
    }

    private bool isRoomNameExist(string name)
    {
        foreach (var room in roomList)
        {
            if (room.Name == name)
            {
                return true;
            }
        }

        return false;
    }


    public void joinRoom(string name)
    {
        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.JoinRoom(name);
            LoadingScreen.script.fadeIn(0.2f);
        }
    }

    // ----------------------------------------
    // NETWORK EVENTS
    // ----------------------------------------

    public void connect()
    {
        if (!PhotonNetwork.IsConnected)
        {
            toggleCanvasGroup(progress, true);
            setPlayerName();
            PhotonNetwork.GameVersion = this.gameVersion;
            PhotonNetwork.ConnectUsingSettings();
        }
    }

    /// <summary>
    /// Each entry replaces the cached room of the same name, or just removes it when the room was
    /// removed from the list. Every entry, removed ones included, goes to addOrUpdateRoom first,
    /// and purgeDeadRooms then deletes the buttons of removed and closed rooms.
    /// </summary>
    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        foreach (RoomInfo roomInfo in roomList)
        {
            this.roomList.RemoveAll(room => room.Name == roomInfo.Name);
            if (!roomInfo.RemovedFromList) this.roomList.Add(roomInfo);
            roomManager.addOrUpdateRoom(roomInfo);
        }

        roomManager.purgeDeadRooms(roomList);

        // Once at least one room button exists, the left menu buttons lead down to it and the
        // right-hand buttons lead right to it.
        var goFirst = roomManager.getFirstRoom();
        if (goFirst)
        {
            Button target = goFirst.GetComponent<Button>();
            updateNavButtons(exitToDesktop, target);
            updateNavButtons(settings, target);
            updateNavButtons(backToMainMenu, target);
            foreach (var btn in buttonOnRightGoToRoomList)
            {
                updateRoomOptionButtons(btn, target);
            }
        }
    }

    /**
     * sets the left / main nav to the first created room menu item
     */
    private void updateRoomOptionButtons(Button current, Button target)
    {
        Navigation nav = new Navigation();
        nav.mode = Navigation.Mode.Explicit;
        nav.selectOnRight = target;
        nav.selectOnLeft = current.navigation.selectOnLeft;
        nav.selectOnDown = current.navigation.selectOnDown;
        nav.selectOnUp = current.navigation.selectOnUp;
        current.navigation = nav;
    }

    public override void OnConnectedToMaster()
    {
        // Uses the Steam persona name when Steam is initialized, else "Anonymous#" plus a number;
        // UnityEngine's integer Random.Range excludes 10000, so the suffix runs from 1000 to 9999.
        PhotonNetwork.NickName = SteamManager.Initialized ? SteamFriends.GetPersonaName() : "Anonymous#" + Random.Range(1000, 10000);
        setPlayerName();
        PhotonNetwork.JoinLobby();
    }

    public override void OnJoinedLobby()
    {
        toggleCanvasGroup(progress, false);
    }

    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        Debug.Log("OnPlayerEnteredRoom");
        // A closed room is taken here as full; this only logs.
        if (!PhotonNetwork.CurrentRoom.IsOpen)
        {
            Debug.Log("Room is full. Ready to start game.");
        }
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        Debug.LogWarningFormat("OnDisconnected reason {0}", cause);
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        Debug.Log("OnJoinRandomFailed.CreateRoom");
        // Falls back to creating a public room from createRoomConfig.
        createAndJoinRoom();
    }

    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        Debug.Log(message);
        LoadingScreen.script.fadeOut(0.2f);
    }

    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        Debug.Log(message);
        LoadingScreen.script.fadeOut(0.2f);
    }

    public override void OnJoinedRoom()
    {
        // Both values come from the properties set in createAndJoinRoom; the cast unboxes gameMode
        // and throws if that property is missing.
        string sceneName = PhotonNetwork.CurrentRoom.CustomProperties["scene"] as string;
        GameMode gameMode = (GameMode) PhotonNetwork.CurrentRoom.CustomProperties["gameMode"];
        GameMaster.gameModeConfig.gameMode = gameMode;
        loadRoomLevel(sceneName);
    }

    // ----------------------------------------
    // Helper Methods
    // ----------------------------------------
    void loadRoomLevel(string sceneName)
    {
        // A room without a scene is left again and the loading fade is undone, instead of loading
        // a level.
        if (sceneName == null || sceneName == "")
        {
            PhotonNetwork.LeaveRoom();
            LoadingScreen.script.fadeOut(0.2f);
        }
        else
        {
            PhotonNetwork.LoadLevel(sceneName);
        }
    }

    void setPlayerName()
    {
        playerName.text = PhotonNetwork.NickName;
    }

    void goToMainMenu()
    {
        if (PhotonNetwork.IsConnected)
        {
            PhotonNetwork.Disconnect();
        }

        GameMaster.script.LoadScene(MapNames.Map.MENU);
    }

    private void toggleCanvasGroup(CanvasGroup group, bool isOn)
    {
        // Off means invisible and ignoring clicks and navigation, not deactivated.
        group.alpha = isOn ? 1 : 0;
        group.blocksRaycasts = isOn;
        group.interactable = isOn;
    }

    private void onUpdateMapSelection(string sceneName)
    {
        createRoomConfig.sceneName = sceneName;
    }
}
