/*
 * Starts a classic single-player round. It clears the previous round's coroutines, bus stops,
 * drop-offs and music, then spawns a new bus, resets the score and wires the bus death callbacks.
 * It plays the HUD intro and a camera start animation, raises onGameStart and hands over to
 * Driving. exit unpauses the bus and launches it forward at the spawn speed.
 */
using Photon.Pun;
using UnityEngine;

public class StartGameState : GameState
{
    public override void trigger(GameStateNames.GameStateName previousState)
    {
        cleanUpSceneStates();

        handler.resetBus(BusDriveConfig.CLASSIC);

        Settings.script.bgMusic.playRandom();
        GameMaster.script.music.fade(ConfigHandler.Config.bgmLevel, 20, 1);
        GameStateHandler.followCam.toggleFreezeCamera(true);
        ScoreHandler.script.resetScore();
        handler.assignBusDieCallback();
        handler.hudAnimations.playMapName();
        handler.hudAnimations.playFadeIn();
        ScoreHandler.script.resetScore();

        resetCamera();
        GameStateHandler.followCam.gameObject.AddComponent<CameraStartAnim>().play(
            GameStateHandler.followCam,
            GameStateHandler.followCam.camTargets.firstPersonTarget,
            GameMaster.currentScene
        );

        handler.singlePlayerEvents.onGameStart(handler.playerBus);

        // This transition happens inside trigger, so exit below runs at once as Driving begins.
        handler.updateGameState(GameStateNames.GameStateName.Driving);
    }

    void cleanUpSceneStates()
    {
        StopAllCoroutines();
        BusStopManager.script.stopBusStops();
        endStationSpawns();
        GameMaster.script.music.restart();
    }

    public override void exit()
    {
        handler.playerBus.pauseBus(false);

        // Missing spawn settings give zero speed; VelocityChange adds the speed straight to the
        // velocity, whatever the mass.
        float driveSpeed = handler.spawnSettings ? handler.spawnSettings.speed : 0;
        handler.playerBus.rb.AddForce(
            handler.playerBus.transform.forward * driveSpeed, ForceMode.VelocityChange
        );
    }
    public override void loop()
    {
    }

    void endStationSpawns()
    {
        DropOffManager.script.end();
    }

    void resetCamera()
    {
        GameStateHandler.followCam.resetCamera(); // off the old bus (first person rides on it) before that bus is destroyed
        GameStateHandler.followCam.toggleFreezeCamera(false);
        GameStateHandler.followCam.useCameraPreference();
    }

}
