/*
 * Single-player pause. Entry fires the pause event, switches to a frozen cinematic camera, and
 * pauses the bus, car circuits and bus stops. Exit unpauses only the bus and restores the
 * preferred camera; circuits and bus stops resume when DriveState triggers.
 */
using UnityEngine;

public class PauseState : GameState
{
    public override void trigger(GameStateNames.GameStateName previousState)
    {
        handler.singlePlayerEvents.onGamePause.Invoke();
        GameStateHandler.followCam.updateSelectedCam(CameraState.CINEMATIC);
        handler.playerBus.pauseBus(true);
        GameStateHandler.followCam.toggleFreezeCamera(true);
        handler.toggleCircuitPause(true);
        BusStopManager.script.setPause(true);
    }

    public override void loop()
    {
    }

    public override void exit()
    {
        handler.playerBus.pauseBus(false);
        GameStateHandler.followCam.useCameraPreference();
    }

}
