/*
 * Endless pause. Entry records the previous state, fires the pause event, pauses the bus and
 * freezes a cinematic camera. Exit unpauses the bus and restores the preferred camera.
 */
using Rewired;
using UnityEngine;

public class EndlessPauseState : GameState
{
    public override void trigger(GameStateNames.GameStateName previousState)
    {
        base.trigger(previousState);
        handler.singlePlayerEvents.onGamePause.Invoke();
        GameStateHandler.followCam.updateSelectedCam(CameraState.CINEMATIC);
        handler.playerBus.pauseBus(true);
        GameStateHandler.followCam.toggleFreezeCamera(true);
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
