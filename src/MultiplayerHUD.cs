/*
 * Runs the multiplayer HUD. Awake publishes the static instance and gives the reticule the network
 * camera. AssignGamePlayCallbacks stores the controller and wires game-end, fly-cam, death, queue,
 * start and player add/remove events, while assignBusCallbacks hooks the local bus's events, the
 * minimap and drop-offs. Update polls the HUD toggle and the pause inputs. Once the queue or the
 * game has started, it also drives the clocks and the boost meter. New players are added by a
 * coroutine that waits for their synced bus data, then refreshes the minimap, the death timers and
 * the player list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Contains reference to all the multiplayer elements
/// </summary>
public class MultiplayerHUD : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one instance exists, the last Awake wins.
    /// </summary>
    public static MultiplayerHUD script;
    [SerializeField] KeepMovingPanel _keepMovingPanel;
    public DropOffHUD dropOffHUD;
    public MultiplayerDeathTimers deathTimers;
    public BoostMeter boostMeter;
    public MultiplayerMenuOptions menuOptions;
    MultiplayerController controller;
    public MultiplayerEndScreen endScreen;
    public ConfirmLeave confirmLeave;

    public MultiplayerGameClockUI gameClockUI;
    public MultiplayerGameClockUI finalClockUI;
    public MultiplayerPreGameClockUI preGameClockUI;

    public BusSeatIndicator busSeats;

    public RoomInfoUI roomInfoUI;
    public InGameObjectiveUI objective;
    public ReticuleUI reticuleUI;

    /// <summary>
    /// Until one of these flags is set, Update skips the clock and boost work, which reads the
    /// controller and the local bus.
    /// </summary>
    bool isStartGame = false;
    bool isQueueGame = false;
    Camera hudCamera;

    public CanvasGroup hudCanvas;
    public CanvasGroup spectateCanvas;

    public MultiplayerMenuUI menuUI;


    Rewired.Player player;
    [SerializeField] UI.FlyCamUI.FlyCamHUD _flyCamHud;
    [SerializeField] GameObject translucentBg;

    void Awake() {
        script = this;
        // Requires a NetworkCamera in the scene at Awake; the reticule uses its camera.
        hudCamera = FindObjectOfType<NetworkCamera>().GetComponent<Camera>();
        reticuleUI.hudCamera = hudCamera;
    }

    // Start is called before the first frame update
    void Start() {
        player = Rewired.ReInput.players.GetPlayer(0);
        startView();
    }

    public void addPlayer(NetworkPlayer newPlayer, MultiplayerState state) {
        StartCoroutine(addNewPlayerUI(newPlayer, state));
    }

    void Update()
    {
        if (player.GetButtonDown("Toggle HUD"))
        {
            if (hudCanvas.alpha == 1)
            {
                Helpers.CanvasGroupHelper.turnOff(hudCanvas);
            }
            else
            {
                Helpers.CanvasGroupHelper.turnOn(hudCanvas);
            }
        }
        listenForSettings();
        // Before queue or start, only the HUD toggle and the settings input are processed.
        if (!isStartGame && !isQueueGame) return;
        // With 0 < gameTime <= 5 after start, the normal clock is swapped for the final clock with
        // the raw time. A gameTime of exactly 0 does not trigger the swap.
        if (controller.gameTime != 0 && controller.gameTime <= 5 && isStartGame) {
            gameClockUI.toggleClock(false);
            finalClockUI.toggleClock(true);
            finalClockUI.updateGameClockRaw(controller.gameTime);
        }

        // Runs only while the normal clock is active, so once the final clock takes over it stops
        // updating.
        if (gameClockUI.isActive()) {
            gameClockUI.updateGameClock(controller.gameTime);
        }
        updateBoostUi();
    }

    #region Subscribe To Callback Delegate Methods
    public void assignBusCallbacks(Bus localBus) {

        var busEvents = localBus.components.events;
        busEvents.onChangePassengerCount += busSeats.updateSeats;
        busEvents.busReadyCallback += (Color color) =>
        {
            busSeats.setColor(color);
            boostMeter.setColor(color);
        };
     
        // Finding a drop-off resets the seat fill to the reported maximum.
        busEvents.foundDropOffCallback += (delta, total, max) => busSeats.resetFill(max);
        busEvents.onStartEndCheck += () => _keepMovingPanel.showPanel(true);
        busEvents.onFinishEndCheck += (finished) => _keepMovingPanel.showPanel(false);
        // Seconds are passed through unchanged here, with no two-decimal truncation.
        busEvents.onUpdateEndCheck += _keepMovingPanel.setEndTimer;

        // The drop-off widget follows the local bus arrow's current target.
        localBus.arrow.onUpdateTarget += dropOffHUD.updateDropOff;
        activateMiniMap(localBus.components);
        assignDropOffCallbacks();
    }

    public void AssignGamePlayCallbacks(MultiplayerController controller) {

        // listenForSettings reads controller.state on any Pause press, so this must run before the
        // player can press Pause.
        this.controller = controller;

        roomInfoUI.setRoomData(MultiplayerController.script.getRoomOptions());

        // These controller callbacks are assigned with =, replacing earlier handlers, while
        // onDeathStart, onGameStart, onQueueStart and onRemovePlayer are added with +=.
        controller.onGameEndCallback = (MultiplayerStateReport report) =>
        {
            createAndDisplayEndScreen(report);
            menuUI.closeAll();
            Helpers.CursorHelper.showCursor(true);
        };

        //Flycam
        controller.onEnterFlyCam = () =>
        {
            ShowFlyCamHUD();
        };

        controller.onLeaveFlyCam = () =>
            {
                ShowEndScreen();
            };

        controller.onDeathStart += enterSpectateMode;

        controller.onGameStart += onStartGame;
        controller.onQueueStart += onQueueGame;
        controller.onAddPlayer = addPlayer;
        controller.onRemovePlayer += onRemovePlayer;

        confirmLeave.returnToLobby.onClick.AddListener(() => controller.confirmLeaveGame());
        endScreen.returnToLobby.onClick.AddListener(() => controller.confirmLeaveGame());

        endScreen.enterFlyCam.onClick.AddListener(() => controller.activateFlyCam(true));
        // FOR MULTIPLAYER MENU
        menuUI.onCloseAllPanels += () =>
        {
            objective.turnOff();
            pauseDrivingInput(false);
            translucentBg.SetActive(false);
        };

        menuUI.OnOpenMenu += () =>
        {
            objective.turnOn(controller.getRoomOptions());
            translucentBg.SetActive(true);
        };
        menuUI.setTitle(GameMode.Multiplayer);
    }

    void onRemovePlayer(string userId, MultiplayerState state) {

        // Rebuilds the death timers from the remaining players. The lobby player list is refreshed
        // only while in the Queue state.
        deathTimers.updateTimerList(state.getExistingPlayers());
        MiniMap.script.removePlayer(userId);

        if (state.current == NetworkGameStateNames.Queue) {
            menuUI.updatePlayerList(state.getPlayerNames());
        }
    }

    void enterSpectateMode() {
        Helpers.CanvasGroupHelper.turnOff(hudCanvas);
        Helpers.CanvasGroupHelper.turnOn(spectateCanvas);
    }

    void createAndDisplayEndScreen(MultiplayerStateReport report) {
        _keepMovingPanel.showPanel(false);
        endScreen.show(report);
        gameClockUI.toggleClock(false);
        Helpers.CanvasGroupHelper.turnOff(hudCanvas);
        Helpers.CanvasGroupHelper.turnOff(spectateCanvas);
    }

    void ShowEndScreen()
    {
        _flyCamHud.TurnOn(false);
        endScreen.show();
    }

    void ShowFlyCamHUD() {
        _flyCamHud.TurnOn(true);
        endScreen.hide();
    }

    #endregion

    #region Update Bus Indictators
    void updateBoostUi() {

        // Fuel is divided by 100 before display, so 50 becomes 0.5.
        boostMeter.updateBoostMeter(Bus.localBus.components.boost.boostFuelCurrent / 100);
        boostMeter.updateJumpTimer(
            Bus.localBus.components.boost.jumpCoolDown,
            Bus.localBus.components.boost.isInfiniteBoost
            );
    }

    #endregion

    #region Start and Stop Game
    void onQueueGame() {
        isQueueGame = true;
        boostMeter.gameObject.SetActive(true);
        Helpers.CursorHelper.showCursor(false);
    }

    void onStartGame() {
        Debug.Log("start game");
        isStartGame = true;
        roomInfoUI.hideRoomInfo();
        preGameClockUI.toggleWaiting(false);
        menuUI.closeAll();
        Helpers.CursorHelper.showCursor(false);
        StartCoroutine(updatePreGameClock());

    }

    IEnumerator updatePreGameClock() {
        // Counts down while the pre-start time is positive. The int cast truncates, so 2.7 shows
        // as 2. Afterwards the pre-game clock is hidden and the game clock turned on.
        while (controller.state.preStartReadyTime > 0) {
            preGameClockUI.updateGameClock((int) controller.state.preStartReadyTime);
            yield return new WaitForEndOfFrame();
        }
        preGameClockUI.gameObject.SetActive(false);
        gameClockUI.toggleClock(true);
    }

    #endregion

    #region Menu Navigation
    
    public void leaveGame() {
        menuOptions.toggleConfirmLeave();
    }

    void startView()
    
    {    dropOffHUD.resetDropOff();
        endScreen.hide();

        _keepMovingPanel.showPanel(false);
        roomInfoUI.showRoomInfo();
        preGameClockUI.toggleWaiting(true);
        objective.turnOff();
    }
    #endregion



    void listenForSettings()
    {
        if (player.GetButtonDown("UICancel"))
        {
            menuUI.closeActivePanel();
        }

        // Pause or the Y key opens the menu unless the game is over. The returned open state
        // pauses or resumes driving input to match.
        if (player.GetButtonDown("Pause") || Input.GetKeyDown(KeyCode.Y))
        {
            if (!controller.state.isGameOver())
            {
                bool isOpen = menuUI.open();
                pauseDrivingInput(isOpen);
            }

        }
    }

    void pauseDrivingInput(bool isPause)
    {
        // Nothing is paused when no local player instance exists.
        if (NetworkPlayer.LocalPlayerInstance != null)
        {
            NetworkPlayer.LocalPlayerInstance.powerUpManager.isDisabled = isPause;
            Bus.localBus.components.drive.setInputPaused(isPause);
        }

    }

    #region Assign Drop Offs
    void assignDropOffCallbacks() {
        // Activations only add minimap points. The drop-off widget is updated from the bus arrow's
        // target instead.
        DropOffManager.script.onActivateDropOffCallback += onUpdateDropOff;

        DropOffManager.script.onDeactivateDropOffCallback += (dropOff, activeDropOffs) => {
            MiniMap.script.removePOI(dropOff.dropOffName);
        };
   
        // Initial drop off
        foreach (var d in DropOffManager.script.activeDropOffs)
        {
            dropOffHUD.updateDropOff(d);
            MiniMap.script.addPOI(d.gameObject, Color.blue, d.dropOffName, PoiName.DROP_OFF);
        }
    }


    void onUpdateDropOff(HashSet<DropOff> activeDropOffs)
    {
        if (activeDropOffs.Count > 0)
        {
            foreach(DropOff d in activeDropOffs)
            {
                MiniMap.script.addPOI(d.gameObject, Color.blue, d.dropOffName, PoiName.DROP_OFF);
            }
        }
    }



    #endregion

    #region Mini map
    void activateMiniMap(BusComponents busComponents) {
        // Clears the minimap and starts tracking the local bus, without calling addPlayerToMiniMap
        // the way the single-player HUD does.
        MiniMap.script.removePlayerAndAllPOI();

        var singleTarget = new MiniMapTarget(busComponents.transform, busComponents.bus.busColor, "local", busComponents.segmentMover, true);
        MiniMap.script.startTracking(singleTarget);
    }

    #endregion

    /// <summary>
    /// Coroutine so that all the player's original values are set.
    /// </summary>
    /// <returns></returns>
    IEnumerator addNewPlayerUI(NetworkPlayer player, MultiplayerState state) {
        var bus = player.GetComponent<TransitBus>();
        var mover = player.GetComponent<NetworkSegmentMover>();


        // Waits until the bus reports its RPC data as synced before reading its color for the
        // minimap target.
        yield return new WaitUntil(() => bus.isRpcDataSyncd);
        var newPlayerTarget = new MiniMapTarget(
            bus.transform, bus.busColor, player.playerId, mover, false
        );
        MiniMap.script.addPlayerToMiniMap(newPlayerTarget);


        deathTimers.updateTimerList(state.getExistingPlayers());
        menuUI.updatePlayerList(state.getPlayerNames());

        // Subscribes after the rebuild, so each update finds the row for this player's id.
        player.onUpdateDeathTimers += deathTimers.updateOpponentTimer;
    }
}
