/*
 * Endless initiate: picks the single-player spawn, freezes the camera and resets the game, without
 * the drop-off and restart wiring done by the base initiate.
 */
using UnityEngine;

public class EndlessInitiateState : InitiateState
{
    public override void trigger(GameStateNames.GameStateName previousState)
    {
        handler.spawn = PlayerSpawnPoints.getSinglePlayerSpawn();
        GameStateHandler.followCam.toggleFreezeCamera(true);
        handler.resetGame();
    }

    
    public override void exit()
    {

    }
    public override void loop()
    {

    }
}
