/*
 * Builds a single-player session. It spawns the camera, HUD and game controller, gathers the HUD
 * reset handlers into one restart delegate, and initializes the controller with a game mode
 * handler from the factory.
 */
using System;
using Factories;
using UnityEngine;

public class SinglePlayerLoader : MonoBehaviour
{
    public GameObject hudHandlerPrefab;
    public GameObject timeRaceHUDPrefab;
    public GameObject gameControllerPrefab;

    private Action<SinglePlayerEvents> onRestartGame;

    [SerializeField] private GameStates.Common.SlowTimeHandler slowTimeHandler;
    [SerializeField] private GameModeHandlerFactory _gameModeHandlerFactory;

    public void load(ScenePrefabConfig scenePrefabConfig, GameModeConfig gameModeConfig) {
        // Clears the handlers from any earlier load so they do not pile up.
        onRestartGame = null;
        Instantiate(scenePrefabConfig.cameraPrefab, Vector3.zero, Quaternion.identity);

        HUDHandler hud = Instantiate(hudHandlerPrefab, Vector3.zero, Quaternion.identity)
            .GetComponent<HUDHandler>();
        GameStateHandler controller = Instantiate(gameControllerPrefab, Vector3.zero, Quaternion.identity)
            .GetComponent<GameStateHandler>();

        // The main HUD is subscribed before the optional time race HUD, so it runs first on
        // restart.
        onRestartGame += hud.onResetGame;
        loadTimeRaceHUD(gameModeConfig.gameMode);

        var gameModeHandler = _gameModeHandlerFactory.CreateGameModeHandler(gameModeConfig, controller, slowTimeHandler);
        // Delegates are immutable, so the controller receives only the handlers subscribed up to
        // this point.
        controller.Init(gameModeConfig.gameMode, gameModeHandler, onRestartGame, slowTimeHandler);
    }

    void loadTimeRaceHUD(GameMode gameMode) {
        // Only TimeRace mode gets the extra HUD and its reset handler.
        if (gameMode == GameMode.TimeRace) {
            TimeRaceHUD hud = Instantiate(timeRaceHUDPrefab, Vector3.zero, Quaternion.identity)
                .GetComponent<TimeRaceHUD>();
            onRestartGame += hud.onResetGame;
        }
    }
}
