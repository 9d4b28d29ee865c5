/*
 * Shared end-of-game state. Entry freezes the camera, stops bus stops and drop-offs, switches to
 * the end-game camera and raises the end-game event with the player bus. Exit stops this state's
 * coroutines and the car circuits, detaches and unfreezes the camera, restarts the music and
 * restores the time scale, so Init must have supplied the slow-time handler first.
 */
using UnityEngine;
using GameStates.Common;

public class EndGameState : GameState
{
    private SlowTimeHandler _slowTimeHandler;

    public void Init(SlowTimeHandler slowTimeHandler)
    {
        _slowTimeHandler = slowTimeHandler;
    }

    public override void trigger(GameStateNames.GameStateName previousState)
    {
        GameStateHandler.followCam.toggleFreezeCamera(true);
        BusStopManager.script.stopBusStops();
        endStationSpawns();

        GameStateHandler.followCam.updateSelectedCam(CameraState.END_GAME);
        GameStateHandler.followCam.toggleFreezeCamera(true);

        handler.singlePlayerEvents.onEndGame((handler.playerBus));

    }

    public override void exit()
    {
        StopAllCoroutines();
        handler.stopCarCircuit();
        GameStateHandler.followCam.transform.SetParent(null);
        GameStateHandler.followCam.toggleFreezeCamera(false);

        GameMaster.script.music.restart();
        _slowTimeHandler.RestoreTimeScale();
    }

    public override void loop()
    {
        handler.listenForRestart();
    }

    void endStationSpawns()
    {
        DropOffManager.script.end();
    }
    
}
