/*
 * Starts an aerial round. The cave water and drop-off positions are reset before the base start
 * runs, and infinite boost is turned on. Each time the player finds a drop-off, the water is
 * drained and the drain is handed the drop-off restore method.
 */
using UnityEngine;

public class AerialStart : StartGameState
{
    CaveWater caveWater;

    void Awake()
    {
        caveWater = FindObjectOfType<CaveWater>();
    }
    public override void trigger(GameStateNames.GameStateName previousState)
    {
        resetDropOffs();
        base.trigger(previousState);

        handler.playerBus.boost.useInfiniteBoost(true);

        handler.playerBus.events.foundDropOffCallback += (int delta, int total, int max) => {
            foundDropOff();
        };

    }

    void foundDropOff()
    {
        caveWater.drainWater(DropOffManager.script.restoreOriginalPositions);
    }

    void resetDropOffs()
    {
        caveWater.resetState();
        DropOffManager.script.restoreOriginalPositions();
    }

    public override void exit()
    {
        base.exit();
    }
    public override void loop()
    {
        base.loop();
    }
}
