/*
 * Initial single-player state that wires game-wide callbacks and then restarts the game. It
 * registers onRestartGame, so each new event set gets an onBusSpawn handler. That handler starts
 * drop-offs and bus stops, points the GPS arrow at the active drop-offs, refuels boost at bus
 * stops, and slows time on death before pausing the bus.
 */
using System.Collections.Generic;
using UnityEngine;
using GameStates.Common;

public class InitiateState : GameState
{
    private SlowTimeHandler _slowTimeHandler;

    public void Init(SlowTimeHandler slowTimeHandler)
    {
        _slowTimeHandler = slowTimeHandler;
    }

    public override void trigger(GameStateNames.GameStateName previousState)
    {
        handler.spawn = PlayerSpawnPoints.getSinglePlayerSpawn();
        GameStateHandler.followCam.toggleFreezeCamera(true);

        handler.onRestartGame += onRestartGame; // passing this soley will passe the last value of singleplayerevents
        assignDropOffCallbacks();
        handler.resetGame();
    }

    public override void exit()
    {
    }
    public override void loop()
    {
    }

    void onRestartGame(SinglePlayerEvents singlePlayerEvents)
    {
        singlePlayerEvents.onBusSpawn += (BusComponents components) => {
            DropOffManager.script.onActivateDropOffCallback += (HashSet<DropOff> activeDropOffs) => {
                handler.playerBus.bus.arrow.init(activeDropOffs);
            };

            DropOffManager.script.startDropOffs();
            BusStopManager.script.gameStart(true);
            components.events.foundBusStopCallback += (int a, int b, int c) => {
                components.boost.refuelBoost(InGameConfig.BUS_STOP_BOOST_REFUEL_PERCENTAGE);
            };

            components.events.onBusDie += () => {
                // Passes setPause to the slow-time handler together with 0.2, so the bus is paused
                // through that callback.
                _slowTimeHandler.SlowTime(
                    setPause, // action
                    0.2f
                );
            };
        };
    }
    void setPause(){
        handler.playerBus.pauseBus(true);
    }
    
    void assignDropOffCallbacks()
    {
        DropOffManager.script.onEnterCallback += (dropOff, player) => {
            // An empty bus entering a drop-off does nothing. Otherwise the drop-off counts, the
            // jump cooldown resets, and this drop-off is replaced by the next after a per-scene
            // delay.
            if (handler.playerBus.bus.passengerCount > 0)
            {
                handler.playerBus.bus.foundDropOff();
                handler.playerBus.bus.components.boost.resetJumpCooldown();
                DropOffManager.script.deactivateDropOff(dropOff);

                int nextStationDelay = Configs.GamePlayConfigsByScene.DropOffDelay(GameMaster.currentScene);
                DropOffManager.script.activateNextDropOff(dropOff, nextStationDelay);
            }
        };

        DropOffManager.script.onDeactivateDropOffCallback += (DropOff deactivatedDropOff, HashSet<DropOff> activeDropOffs) => {
            handler.playerBus.bus.arrow.init(activeDropOffs);
        };

        // Callbacks are attached before initializeDropOffs, so any events it raises reach them.
        DropOffManager.script.initializeDropOffs();
    }

    
}
