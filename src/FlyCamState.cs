/*
 * Free-camera mode. Entry stops the start animation, enables the FlyCam component with a frozen
 * follow camera and pauses the bus. Each frame, a UICancel or Pause press returns to whichever
 * state was active before. base.trigger runs last, but it still records previousState before any
 * loop call reads it.
 */
using Rewired;
using UnityEngine;

public class FlyCamState : GameState
{
    FlyCam flyCam;


    public override void trigger(GameStateNames.GameStateName previousState)
    {
        CameraStartAnim.script.stop();
        flyCam = GameStateHandler.followCam.GetComponent<FlyCam>();
        GameStateHandler.followCam.toggleFreezeCamera(true);
        setActiveFlyCam(true);
        handler.playerBus.pauseBus(true);
        GameStateHandler.script.singlePlayerEvents.onEnterFlyCam.Invoke();

        base.trigger(previousState);
    }

    public override void loop()
    {
        listenForExit();
    }

    public override void exit()
    {
        setActiveFlyCam(false);
        GameStateHandler.script.singlePlayerEvents.onLeaveFlyCam.Invoke();
    }


    void listenForExit()
    {
        if (GameStateHandler.script.player.GetButtonDown("UICancel")
        || GameStateHandler.script.player.GetButtonDown("Pause"))
        {
            handler.updateGameState(previousState);
        }
    }

    public void setActiveFlyCam(bool isActive)
    {
        flyCam.enabled = isActive;
        GameStateHandler.followCam.toggleFreezeCamera(isActive);
    }
}
