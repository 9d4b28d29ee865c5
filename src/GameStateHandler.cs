/*
 * Central single-player state machine. Init wires in the mode's state map, finds scene objects,
 * hooks up the killboxes and triggers the current state. After that, Update runs the current
 * state's loop each frame. updateGameState moves between states by calling exit on the old state,
 * then trigger on the new one with the old name. A restart rebuilds the mode's event set, restarts
 * the car circuits and moves to Start. A bus death saves the score, moves to End and may submit a
 * leaderboard entry.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using Rewired;
using UnityEngine;
using GameStates.Common;

public class GameStateHandler : MonoBehaviour
{
    /// <summary>
    /// Replaced by resetBus with the components of each newly spawned bus.
    /// </summary>
    public BusComponents playerBus;

    public HUDAnimations hudAnimations;
    /// <summary>
    /// Static, set by assignScripts during Init and read by the states for all camera control.
    /// </summary>
    public static NetworkCamera followCam;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null once this handler is destroyed.
    /// </summary>
    public static GameStateHandler script;
    public SpawnSettings spawnSettings;

    public CarCircuit[] carCircuits;

    public Transform spawn;
    public GameStateNames.GameStateName currentState;
    public BusNeeds busNeeds;
    public GravityMultiplier gravMultiplier;

    [Header("Game Modes")]
    public GameMode gameMode;

    GameModeHandler _gameModeHandler;

    public Player player;

    public SinglePlayerEvents singlePlayerEvents;

    public BusHealthCheck busHealthCheck;

    /// <summary>
    /// Called by resetGame with the freshly built event set; Init assigns it and InitiateState adds
    /// to it.
    /// </summary>
    public System.Action<SinglePlayerEvents> onRestartGame;

    PassengerBusSpill busSpill;

    SlowTimeHandler _slowTimeHandler;

    /// <summary>
    /// While false, listenForRestart ignores the Restart button.
    /// </summary>
    public bool isListenForRestart = true;

    void Awake()
    {
        script = this;
        player = ReInput.players.GetPlayer(0);

        busSpill = gameObject.AddComponent<PassengerBusSpill>();
        gameObject.AddComponent<AchievementHandler>();

        busNeeds = GetComponent<BusNeeds>();
    }

    void Start()
    {
        player.controllers.maps.SetMapsEnabled(true, 0);
    }

    /// <summary>
    /// Losing focus while Driving pauses the game, and regaining it while paused resumes Driving;
    /// focus changes in other states are ignored.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus && isGameState(GameStateNames.GameStateName.Pause))
        {
            updateGameState(GameStateNames.GameStateName.Driving);
        }
        else if (!hasFocus && isGameState(GameStateNames.GameStateName.Driving))
        {
            updateGameState(GameStateNames.GameStateName.Pause);
        }
    }

    void OnDestroy()
    {
        script = null;
    }

    /// <summary>
    /// Does nothing until Init replaces it with HandleExitGame, which restores the time scale.
    /// </summary>
    public System.Action OnExitGame = () => {};

    public void Init(GameMode gameMode, GameModeHandler gameModeHandler, System.Action<SinglePlayerEvents> onRestartGame, SlowTimeHandler slowTimeHandler)
    {
        this.onRestartGame = onRestartGame;
        _slowTimeHandler = slowTimeHandler;
        _gameModeHandler = gameModeHandler;

        this.gameMode = gameMode;

        assignScripts();
        busSpill.initiate(busNeeds);
        assignKillboxCallback();

        // currentState still holds its serialized or default value here, so that state's trigger
        // runs with Initiate as the previous state.
        gameModeHandler.stateMap[currentState].trigger(GameStateNames.GameStateName.Initiate);

        OnExitGame = HandleExitGame;
    }

    void HandleExitGame()
    {
        _slowTimeHandler.RestoreTimeScale();
    }

    void Update()
    {
        // Depends on Init having set _gameModeHandler and on currentState having an entry in the
        // map.
        _gameModeHandler.stateMap[currentState].loop();
    }

    public bool isGameState(GameStateNames.GameStateName state)
    {
        return currentState == state;
    }

    public void updateGameState(GameStateNames.GameStateName state)
    {
        // Captured before the change, so the new state's trigger knows where control came from.
        GameStateNames.GameStateName previousState = currentState;

        // Requesting the current state again is ignored, so exit and trigger never run for a
        // self-transition.
        if (currentState == state) 
        {
            return;
        }

        // Exit runs before currentState changes, so the old state tears down before the new one
        // starts. A trigger that itself calls updateGameState, as the start states do to reach
        // Driving, nests a second transition inside this one.
        _gameModeHandler.stateMap[currentState].exit();
        currentState = state;
        _gameModeHandler.stateMap[currentState].trigger(previousState);
    }

    public void replayGame()
    {
        if (GameMaster.currentScene == MapNames.Map.PARIS_NIGHT)
        {
            // Since you can not restart mid chaos time bonus within the paris night scene
            // restart by load the paris scene w/o the night
            _slowTimeHandler.RestoreTimeScale();
            GameMaster.script.LoadScene(MapNames.Map.PARIS);
            return;
        }
        resetGame();
    }

    public void resetGame()
    {
        // Fetches the mode's event set before anything subscribes for this game, replacing the
        // previous game's set.
        singlePlayerEvents = GamePlayEventFactory.gamePlayEvents(gameMode);
        resetCarCircuit();
        busSpill.cleanUpSpill();
        // Listeners get the new event set before the Start state spawns the bus, so they can
        // attach onBusSpawn handlers in time.
        onRestartGame(singlePlayerEvents);
        updateGameState(GameStateNames.GameStateName.Start);
    }

    public void listenForRestart()
    {
        // A restart needs both the button press and isListenForRestart.
        if(player.GetButtonDown("Restart") && isListenForRestart)
        {
            replayGame();
        }
    }

    public void assignCameraTargets(Bus bus)
    {
        CameraTargets targets = bus.GetComponent<CameraTargets>();
        followCam.addTargets(targets);
    }

    public void stopCarCircuit()
    {
        foreach(CarCircuit circuit in carCircuits)
        {
            circuit.stopAndDestroy();
        }
    }

    public void toggleCircuitPause(bool isPause)
    {
        foreach(CarCircuit circuit in carCircuits)
        {
            if (isPause)
            {
                circuit.pauseCars();
            }
            else
            {
                circuit.resume();
            }
        }
    }

    public void resetCarCircuit()
    {
        foreach(CarCircuit circuit in carCircuits)
        {
            circuit.createAndStart();
        }
    }

    /// <summary>
    /// These scene lookups run in Init before any state triggers, because the states use followCam
    /// and hudAnimations.
    /// </summary>
    private void assignScripts()
    {
        gravMultiplier = FindObjectOfType<GravityMultiplier>();
        carCircuits = FindObjectsOfType<CarCircuit>();
        hudAnimations = FindObjectOfType<HUDAnimations>();
        followCam = FindObjectOfType<NetworkCamera>();
    }

    public void assignBusDieCallback()
    {
        // These subscriptions go on the current bus's events, so they must be added after resetBus
        // has created it, as StartGameState does.
        playerBus.events.onFinishEndCheck += (finish) => {
            // Only a finished end check kills the bus; a false result is ignored.
            if(finish)
            {
                playerBus.busDie();
            }
        };

        playerBus.events.onBusDie += () => {

            ScoreHandler.script.saveScore();
            AchievementHandler.script.checkSteamAchievements();

            // End is entered before the passengers spill and before any score submit, so
            // EndGameState's trigger runs first.
            updateGameState(GameStateNames.GameStateName.End);
            StartCoroutine(busSpill.spitOutPassengers(playerBus.transform));
            
            MapNames.Map map = GameMaster.script.currentMap();
            // Only maps listed as having a leaderboard submit a score, and the submission runs as
            // a coroutine on this handler.
            if (AllowedConfigs.doesMapHaveLeaderboard(map))
            {
                int busLength = ScoreHandler.script.busCount();

                IEnumerator busScoreRequest = GameMaster.LeaderboardRepository.submitscore(
                    busLength,
                    CareerProgress.Career.CareerData.name,
                    ScoreHandler.gameStats.playTimeInt(),
                    map
                );

                StartCoroutine(busScoreRequest);

                singlePlayerEvents.OnSubmitScore(busLength);
            }
        };
    }

    private void assignKillboxCallback()
    {
        Killbox[] killBoxes = FindObjectsOfType<Killbox>();

        foreach(Killbox killbox in killBoxes)
        {
            killbox.onKillBox = endGameKillbox;
        }
    }

    /// <summary>
    /// Only a Player-layer collider while Driving counts, so killbox hits during pause, start or
    /// end don't kill the bus.
    /// </summary>
    private void endGameKillbox(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player")
            && currentState == GameStateNames.GameStateName.Driving)
        {
            playerBus.busDie();
        }
    }

    public void resetBus(BusDriveConfig driveConfig)
    {
        // Destroying the old bus waits until the end of the frame, while the new bus spawns at the
        // spawn transform straight away.
        if (playerBus != null)
        {
            StartCoroutine(delayBusDestroy(playerBus.transform.gameObject));
        }
        Bus newBus = BusFactory.script.createBus(spawn.position, spawn.rotation, driveConfig);
        
        playerBus = prepareBusForSinglePlayer(newBus);
        // Raised on the event set built by resetGame, which is where InitiateState registers its
        // onBusSpawn handler.
        singlePlayerEvents.onBusSpawn(playerBus);
    }

    private BusComponents prepareBusForSinglePlayer(Bus newBus)
    {
        // create player Components & References for use during in game state
        BusComponents newComponents = new BusComponents(newBus);

        newComponents.events.onCollisionCallback += followCam.collisionScreenShake;

        newComponents.drive.enabled = false;

        // A new health check per bus, bound to this bus's events; DriveState picks it up on its
        // next trigger.
        busHealthCheck = new BusHealthCheck(newComponents.events);

        assignCameraTargets(newBus);

        newBus.initializeBus(true, newComponents, BusFactory.script.busColor);
        return newComponents;
    }

    IEnumerator delayBusDestroy(GameObject go)
    {
        yield return new WaitForEndOfFrame();
        Destroy(go);
    }


}
