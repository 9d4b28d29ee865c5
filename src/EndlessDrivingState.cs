/*
 * Endless driving. On entry it unpauses the bus and, starting three seconds later, adds one
 * segment every second using the bus's second material. Exit cancels that repeating call, so the
 * bus stops growing once the state is left.
 */
using UnityEngine;

public class EndlessDrivingState : GameState
{
    public override void trigger(GameStateNames.GameStateName previousState)
    {
        base.trigger(previousState);

        handler.playerBus.pauseBus(false);
        InvokeRepeating("keepGrowing", 3, 1);

        GameStateHandler.followCam.toggleFreezeCamera(false);
        handler.singlePlayerEvents.onGameResume.Invoke();
    }

    public override void loop()
    {
        base.loop();
        handler.listenForRestart();
    }

    void keepGrowing()
    {
        Material[] materials = handler.playerBus.bus.busMaterials();
        handler.playerBus.segmentManager.createXSegments(1, materials[1]);
    }
    public override void exit()
    {
        base.exit();
        StopAllCoroutines();
        CancelInvoke();
    }
}
