/*
 * Builds the single-player game mode: instantiates the mode's prefab from gameModePrefabs under the
 * game state handler's object and initializes its GameModeHandler, which hands its states the
 * handler and the slow-time handler.
 */
using GameStates.Common;
using UnityEngine;

namespace Factories
{
    public class GameModeHandlerFactory : MonoBehaviour
    {
        [SerializeField] private GameModePrefabs gameModePrefabs;

        public GameModeHandler CreateGameModeHandler(GameModeConfig gameModeConfig, GameStateHandler gameStateHandler, SlowTimeHandler slowTimeHandler)
        {
            GameObject gameModePrefab = gameModePrefabs.gameModePrefab(gameModeConfig.gameMode);

            GameModeHandler gameModeHandler = Instantiate(
                gameModePrefab,
                Vector3.zero,
                Quaternion.identity,
                gameStateHandler.transform
            ).GetComponent<GameModeHandler>();

            gameModeHandler.initialize(gameStateHandler, slowTimeHandler);
            return gameModeHandler;
        }
    }
}
