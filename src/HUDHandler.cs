/*
 * Drives the single-player HUD from game events. Awake finds the minimap. Start gets Rewired
 * player 0, wires the menu, game-over and drop-off buttons, and registers drop-offs. onResetGame
 * then subscribes the HUD to a SinglePlayerEvents object. When a bus spawns, its BusEvents are
 * hooked to the seat, count, boost and keep-moving widgets. The pause, fly-cam and end-game
 * handlers switch panels and cursor visibility, and menu and button actions are routed back
 * through GameStateHandler state changes. Update polls the HUD toggle and the cancel or pause
 * buttons every frame.
 */
using Configs;
using Rewired;
using UI.Common;
using UI.FlyCamUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using CareerProgress;

/// <summary>
/// Handles all the HUD elements in single player
/// </summary>
public class HUDHandler : MonoBehaviour
{
    //All in game UI elements
    public DropOffHUD dropOffHUD;
    public BusCountUI busCount;
    public GameOverUi gameOverMenu;
    public MultiplayerMenuUI menu;
    public BusSeatIndicator busSeats;
    public FlyCamHUD flyCamHud;
    public BoostMeter boostMeter;
    public ControllerUIEvents controllerEvents;
    public KeepMovingPanel keepMovingPanel;
    /// <summary>
    /// Assigned in Start and read by Update and listenForSettings for button polling.
    /// </summary>
    Rewired.Player player;

    /// <summary>
    /// Looked up in Awake, so it is ready before Start registers drop-off points and before any bus
    /// spawn adds the local player.
    /// </summary>
    private MiniMap miniMap;

    [SerializeField] private SlideSnackbarUI autoSaveUI;
    [SerializeField] private GameObject translucentBg;
    [SerializeField] private CanvasGroup hudCanvas;

    private void Awake()
    {
        miniMap = FindObjectOfType<MiniMap>();
    }

    void Start()
    {
        player = ReInput.players.GetPlayer(0);

        menu.confirmLeave.returnToLobby.onClick.AddListener(() => leaveGame());
        controllerEvents = GetComponent<ControllerUIEvents>();

        // Needs miniMap from Awake, because it adds minimap points for drop-offs that are already
        // active.
        assignDropOffCallbacks();
        assignMenuCallbacks();
        assignGameOverMenuOnClick();
    }

    #region Set Up
    /// <summary>
    /// All the delegate on start callbacks
    /// </summary>
    /// <param name="singlePlayerEvents"></param>
    public void onResetGame(SinglePlayerEvents singlePlayerEvents) {
        // Handlers are added with +=, so calling this again on the same events object adds them a
        // second time. OnSubmitScore is assigned with =, which replaces any earlier handler.
        autoSaveUI.StopAnimation();
        singlePlayerEvents.onGameStart += readyToStart;
        singlePlayerEvents.OnSubmitScore = (int length) => {
            
            // The length must be strictly above the minimum: a length equal to
            // LeaderboardConfig.MinimumEligibleLength gets the nice-try message.
            var message = length > LeaderboardConfig.MinimumEligibleLength ? "SCORE SUBMITTED" : GameOverMessageConfig.NiceTryMsg;
            autoSaveUI.PlayAnimation(message);

        };

        // Entering fly-cam hides the driving widgets, every menu and the game-over panel, and
        // hides the cursor. Leaving restores the widgets and shows the cursor.
        singlePlayerEvents.onEnterFlyCam += () => {
            this.goToFlyCamMode(true);
            this.menu.closeAll();
            this.gameOverMenu.showPanel(false);
            Helpers.CursorHelper.showCursor(false);  
        };
        singlePlayerEvents.onLeaveFlyCam += () => {
            this.goToFlyCamMode(false);
            Helpers.CursorHelper.showCursor(true);
        };

        singlePlayerEvents.onEndGame += endGame;
        singlePlayerEvents.onGamePause += onGamePause;
        singlePlayerEvents.onGameResume += onGameResume;

        //Add all the on spawn car callbacks
        singlePlayerEvents.onBusSpawn += this.onBusSpawnCallback;
    }
    #endregion

    #region Frame Update Listener
    // Update is called once per frame
    void Update()
    {
        // Only an alpha of exactly 1 counts as visible; any other alpha is treated as hidden and
        // turned back on.
        if (player.GetButtonDown("Toggle HUD"))
        {
            if (hudCanvas.alpha == 1)
            {
                Helpers.CanvasGroupHelper.turnOff(hudCanvas);
            } else
            {
                Helpers.CanvasGroupHelper.turnOn(hudCanvas);
            }
        }
        listenForSettings();
    }
    #endregion

    #region SubscribeToDelegateCallback
    /// <summary>
    /// Gets called the moment the controller spawns a bus
    /// </summary>
    /// <param name="components"></param>
    private void onBusSpawnCallback(BusComponents components) {
        //Do things with the new bus by listening to the bus controller events
        this.assignBusHealthEventCallbacks(components.events);
        // Each spawned bus gets its own subscriptions. The widgets then follow whichever bus
        // events fire.
        this.assignBusEventCallbacks(components);

        // Runs before the color updates; it clears the minimap and registers the new bus as the
        // tracked local target.
        activateMiniMap(components);
        busSeats.setColor(components.bus.busColor);
        busCount.SetColor(components.bus.busColor);
        boostMeter.setColor(components.bus.busColor);
    }

    /// <summary>
    /// Gets called when the controller spawns a bus.
    /// </summary>
    /// <param name="events"></param>
    private void assignBusHealthEventCallbacks(BusEvents events) {
        // The end-check start and finish events show and hide the keep-moving panel, whether or
        // not the timer finished.
        events.onFinishEndCheck += (timerFinished) => keepMovingPanel.showPanel(false);
        events.onStartEndCheck += () => keepMovingPanel.showPanel(true);
        events.onUpdateEndCheck += (float seconds) => {

            // Truncates to two decimals: 3.456 becomes (int)345.6 = 345, giving 3.45.
            keepMovingPanel.setEndTimer((int)(seconds * 100f) / 100f);
        };
    }

    /// <summary>
    /// Adds all the callbacks for all the bus event HUD responses whenever a new bus is spawned.
    /// </summary>
    /// <param name="components"></param>
    private void assignBusEventCallbacks(BusComponents components) {
        BusEvents events = components.events;
        Bus bus = components.bus;

        events.onChangePassengerCount += busSeats.updateSeats;
        events.onUpdateBoost += boostMeter.updateBoostMeter;
        events.onUpdateJumpTimer += boostMeter.updateJumpTimer;

        // Finding a drop-off resets the seat fill using the maximum it reports. The delta and
        // total values are not used.
        events.foundDropOffCallback += (delta, total, max) => busSeats.resetFill(max);

        //Update updateBusCount
        events.onAddSegmentCallback += (int total) => {
            busCount.updateBusCount(total);
            busSeats.updateSeats(0, bus.passengerCount, bus.maxPassengerCapacity());
        };
    }

    /// <summary>
    /// Assigns all the drop off callbacks.
    /// </summary>
    private void assignDropOffCallbacks() {

        // Without a DropOffManager, no drop-off callbacks are registered and no drop-off points
        // are added to the minimap.
        if (!DropOffManager.script) return;
        Debug.Log("register drop off callback");
        // Each activation adds a blue minimap point for every drop-off in the set, not just the
        // new ones.
        DropOffManager.script.onActivateDropOffCallback += (activeDropOffs) => {
            foreach (DropOff dropOff in activeDropOffs) {
                this.dropOffHUD.updateDropOff(dropOff);
                miniMap.addPOI(dropOff.gameObject, Color.blue, dropOff.dropOffName, PoiName.DROP_OFF);
            }
        };

        DropOffManager.script.onDeactivateDropOffCallback += (dropOff, activeDropOffs) => {
            miniMap.removePOI(dropOff.dropOffName);
        };
   

        // Initial drop off
        foreach(var d in DropOffManager.script.activeDropOffs) {

            dropOffHUD.updateDropOff(d);
            miniMap.addPOI(d.gameObject, Color.blue, d.dropOffName, PoiName.DROP_OFF);

        }

    }

    /// <summary>
    /// Called when game starts to make sure all values are reset.
    /// </summary>
    /// <param name="busComponents"></param>
    private void readyToStart(BusComponents busComponents) {
        // Resets the widgets first; then the menu title is set from the current game mode.
        resetHUD(busComponents);
        menu.setTitle(GameStateHandler.script.gameMode);
    }
    #endregion

    #region MiniMap
    void activateMiniMap(BusComponents busComponents) {

        miniMap.removePlayerAndAllPOI();

        var singleTarget = new MiniMapTarget(busComponents.transform, busComponents.bus.busColor, "local", busComponents.segmentMover, true);
        miniMap.startTracking(singleTarget);
        miniMap.addPlayerToMiniMap(singleTarget);
    }
    #endregion

    #region Utils & Methods

    /// <summary>
    /// Resets the HUD to original values.
    /// </summary>
    private void resetHUD(BusComponents busComponents) {

        busCount.resetBusCount();

        busSeats.alertFullBus(0);


        // Capacity is one more than the train count, times the per-segment capacity. For example,
        // 2 trains and 4 seats per segment give 3 × 4 = 12.
        var totalCap = (busComponents.segmentManager.getTrainCount() + 1) * MultiplayerConfig.PASSENGER_CAPACITY_PER_SEGMENT;
        busSeats.updateSeats(0, 0, totalCap);
        busCount.show(true);
        this.gameOverMenu.resetAndClosePanel();

        boostMeter.setActive(true);

        menu.closeAll();
        dropOffHUD.resetDropOff();
        // The drop-off widget stays active only when a DropOffManager exists.
        dropOffHUD.setUiActive(DropOffManager.script != null);
    }

    private void listenForSettings() {
        // Cancel or Pause closes the open panel first. Only when no panel is open and the state is
        // Driving does it request Pause; other states ignore the press.
        if (player.GetButtonDown("UICancel") || player.GetButtonDown("Pause")) {
            if (menu.isOpenPanels()) {
                menu.closeActivePanel();
                return;
            }
            else {
                if (GameStateHandler.script.isGameState(GameStateNames.GameStateName.Driving))
                {
                    GameStateHandler.script.updateGameState(
                    GameStateNames.GameStateName.Pause);
                }
                    
            }
        }
        
    }

    /// <summary>
    /// Fly-cam mode hides the bus count, the boost meter and the keep-moving panel, and shows the
    /// fly-cam HUD.
    /// </summary>
    private void goToFlyCamMode(bool isFlycam)
    {
        flyCamHud.TurnOn(isFlycam);
        busCount.show(!isFlycam);
        boostMeter.setActive(!isFlycam);
        keepMovingPanel.showPanel(false);
    }

    private void onGameResume()
    {
        menu.closeAll();
        Helpers.CursorHelper.showCursor(false);
    }

    private void onGamePause()
    {
        menu.open();
    }

    private void endGame(BusComponents components) {
        Helpers.CursorHelper.showCursor(true);
        // Puts Play Again in focus so controller navigation starts on it.
        controllerEvents.setSelectedPlayAgain();
        keepMovingPanel.showPanel(false);
        // Collects the bus count, play time and score from ScoreHandler, plus the best recorded
        // length for the current map.
        this.gameOverMenu.endGame(
            ScoreHandler.script.busCount(),
            ScoreHandler.gameStats.playTimeInt(),
            ScoreHandler.script.getScore(),
            CareerProgress.Career.LeaderboardData.GetBestBusLength(GameMaster.script.currentMap())
            );

        busCount.show(false);
        menu.closeAll();
        boostMeter.setActive(false);
        gameOverMenu.showPanel(true);
    }

    private void assignMenuCallbacks()
    {
        // Closing every panel resumes driving, except in FlyCam or End, so dismissing menus after
        // game over or during fly-cam does not restart play.
        menu.onCloseAllPanels += () =>
        {
            if (!GameStateHandler.script.isGameState(GameStateNames.GameStateName.FlyCam) &&
                !GameStateHandler.script.isGameState(GameStateNames.GameStateName.End))
            {
                GameStateHandler.script.updateGameState(GameStateNames.GameStateName.Driving);
            }

            translucentBg.SetActive(false);
        };

        menu.OnOpenMenu += () =>
        {
            translucentBg.SetActive(true);
        };

        menu.options.flyCam.onClick.AddListener(() =>
        {
            GameStateHandler.script.updateGameState(GameStateNames.GameStateName.FlyCam);
        });
        // Restart and Play Again both go through GameStateHandler.replayGame.
        menu.options.restart.onClick.AddListener(GameStateHandler.script.replayGame);
        menu.options.resumeGame.onClick.AddListener(() => {
            GameStateHandler.script.updateGameState(GameStateNames.GameStateName.Driving);
        });
    }

    private void assignGameOverMenuOnClick()
    {
        gameOverMenu.nav.flyCam.onClick.AddListener(() =>
        {
            GameStateHandler.script.updateGameState(GameStateNames.GameStateName.FlyCam);
        });
        gameOverMenu.nav.playAgain.onClick.AddListener(() => GameStateHandler.script.replayGame());
    }

    private void leaveGame()
    {
        // Leaving loads the menu scene through GameMaster.
        GameMaster.script.LoadScene(MapNames.Map.MENU);
    }
    #endregion



}
