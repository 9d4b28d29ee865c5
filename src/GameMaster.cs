/*
 * Persistent singleton that holds the shared game state: the current GameModeConfig, the
 * leaderboard repository, the first Rewired player's input and the music player. It loads scenes
 * behind the loading-screen fade. On every scene load it waits two frames and then starts gameplay
 * if scenePrefabConfigs marks the new scene as a game map. Other scripts reach it through the
 * static script and gameModeConfig fields, which are set only in the first instance's Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;
using static ScenePrefabConfigs;
using static BusDriveConfigs;

public class GameMaster : MonoBehaviour {
    public static GameMaster script;
    public BackgroundMusic music;
    public static LeaderboardRepository LeaderboardRepository;
    public static GameModeConfig gameModeConfig;
    public Player playerInput;
    public ControlMapperUI controlMapperUI;
    public GamePlayerLoaderManager gamePlayerLoader;
    public BusNames.BusName defaultBus;
    public ScenePrefabConfigs scenePrefabConfigs;
    public BusDriveConfigs busDriveConfigs;
    public bool isDev;

    /// <summary>
    /// Maps the active scene's name to a map through scenePrefabConfigs. It dereferences script, so
    /// it fails if read before Awake has run.
    /// </summary>
    public static MapNames.Map currentScene {
        get {
            return script.scenePrefabConfigs.sceneToMap(SceneManager.GetActiveScene().name);
        }
    }

    void Awake() {
        if (!script) {
            DontDestroyOnLoad(this.gameObject);
            script = this;
            LeaderboardRepository = GetComponentInChildren<LeaderboardRepository>();
            playerInput = ReInput.players.GetPlayer(0);
            // The first mode config takes its mode from the gameplay loader's default and its bus
            // from defaultBus; its map stays at the enum default.
            gameModeConfig = new GameModeConfig(gamePlayerLoader.defaultGameMode, defaultBus);
        } else {
            Destroy(this.gameObject);
        }
    }
    
    void OnEnable() {
        // OnSceneLoaded then runs for every scene loaded afterwards, including scenes loaded
        // through LoadScene. Only the kept instance listens: a duplicate is destroyed in its Awake.
        if (script == this) SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        StartCoroutine(delay());
    }

    /// <summary>
    /// Waiting two frames lets the new scene's objects finish Awake and Start before
    /// tryLoadGameplay starts the gameplay.
    /// </summary>
    IEnumerator delay() {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        tryLoadGameplay();
    }

    void Start() {
        if (currentScene == MapNames.Map.MENU) {
            music.playMenu();
        }
        LeaderboardRepository.fetchLeaderboards();
        playerInput.GetSaveData(true);
    }

    public void LoadScene(MapNames.Map mapName) {
        if (mapName == MapNames.Map.MENU) {
            music.playMenu();
        }
        StartCoroutine(loadSceneAnim(mapName));
    }


    /// <summary>
    /// Fades the cover in over 0.2 s and loads the scene once the screen is covered. The cover then
    /// stays up for a fixed 2 s after the load call before fading out, however long the load takes.
    /// </summary>
    IEnumerator loadSceneAnim(MapNames.Map mapName) {
        float fadeTime = 0.2f;
        var sceneName = scenePrefabConfigs.getScenePrefab(mapName).sceneName;
        LoadingScreen.script.fadeIn(fadeTime);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene(sceneName);
        yield return new WaitForSeconds(2f);
        LoadingScreen.script.fadeOut(fadeTime);
    }

    public MapNames.Map currentMap() {
        var currentScene = SceneManager.GetActiveScene().name;
        return scenePrefabConfigs.getScenePrefab(currentScene).name; 
    }

    public void quit() {
        Application.Quit();
    }

    private void tryLoadGameplay() {
        var currentScene = SceneManager.GetActiveScene().name;
        var scenePrefabConfig = scenePrefabConfigs.getScenePrefab(currentScene);
        if (scenePrefabConfig.isGameMap) {
            // Multiplayer modes stop the background music before gameplay loads; single-player
            // modes keep it playing.
            if (gameModeConfig.isMultiplayer()) {
                music.stop();
            }
            gamePlayerLoader.loadGameplay(scenePrefabConfig.name, gameModeConfig);
        }
    }
}
