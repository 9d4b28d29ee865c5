/*
 * Starts an endless round. It spawns a fresh bus with the endless config, sets its drag to 0.05,
 * gives infinite boost and sets the fly-cam multiplier to 4. It then raises onGameStart, plays the
 * HUD intro and moves straight to Driving.
 */
using UnityEngine;

public class EndlessStartGame : GameState
{
    public override void trigger(GameStateNames.GameStateName previousState)
    {
        base.trigger(previousState);

        handler.resetBus(BusDriveConfig.ENDLESS);
        handler.playerBus.rb.drag = 0.05f;
        handler.playerBus.boost.useInfiniteBoost(true);
        GameStateHandler.followCam.GetComponent<FlyCam>().updateFlyCamMultiplier(4f);

        handler.singlePlayerEvents.onGameStart.Invoke(handler.playerBus);
        handler.hudAnimations.playMapName();
        handler.hudAnimations.playFadeIn();
        handler.updateGameState(GameStateNames.GameStateName.Driving);


    }

    public override void loop()
    {
        base.loop();
    }

    public override void exit()
    {
        base.exit();
    }
}
