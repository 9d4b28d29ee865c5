/*
 * Sends a gameplay load to either the single-player or the multiplayer loader found among this
 * object's children. Before that, it looks up the map's scene prefab config and the game mode's
 * prefab. Awake stores this instance in the static script field and caches both loaders, so
 * loadGameplay must run after Awake. Any camera tagged as main is destroyed before either loader
 * runs.
 */
using Photon.Realtime;
using Photon.Pun;
using UnityEngine;

public class GamePlayerLoaderManager : MonoBehaviour
{
  SinglePlayerLoader singlePlayerLoader;
  MultiplayerGameplayLoader multiplayerGameplayLoader;
  public MapNames.Map map;
  public GameMode defaultGameMode;
  public static GamePlayerLoaderManager script;
  public GameModePrefabs gameModePrefabs;

  void Awake()
  {
    script = this;
    singlePlayerLoader = GetComponentInChildren<SinglePlayerLoader>();
    multiplayerGameplayLoader = GetComponentInChildren<MultiplayerGameplayLoader>();
  }

  public void loadGameplay(MapNames.Map map, GameModeConfig gameModeConfig)
  {
    ScenePrefabConfig scenePrefabConfig = GameMaster.script.scenePrefabConfigs.getScenePrefab(map);
    GameObject gameModePrefab = gameModePrefabs.gameModePrefab(gameModeConfig.gameMode);

    removeDevCamera();

    // Multiplayer receives the resolved game-mode prefab, while single player receives the whole
    // config instead.
    if (gameModeConfig.isMultiplayer())
    {
      multiplayerGameplayLoader.load(scenePrefabConfig, gameModePrefab);
    }
    else
    {
      singlePlayerLoader.load(scenePrefabConfig, gameModeConfig);
    }
  }

  private void removeDevCamera()
  {
    Camera mainCamera = Camera.main;

    if (mainCamera)
    {
      Destroy(mainCamera.gameObject);
    }
  }
}
