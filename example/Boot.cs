// Starts the game as the Unity player would: builds the shared assets, registers the scenes and
// loads the title scene, which holds the persistent objects (GameMaster and its children, the
// loading screen, settings, career, input manager, ...).
using System.IO;
using GameStates.Common;
using Factories;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Boot {
    public static StartSettings Settings;

    public static void Start(StartSettings settings) {
        Engine.Reset();
        Settings = settings;
        Directory.CreateDirectory(settings.SaveFolder);
        Application.dataPath = settings.SaveFolder;
        StandIn.Steam.PersonaName = settings.SteamName;
        Assets.Build(settings);
        Rounds.BuildAssets();
        Online.BuildAssets();
        Engine.RegisterScene("Title", title);
        Engine.RegisterScene("Menu", Menu.Build);
        Engine.RegisterScene("Lobby", Lobby.Build);
        foreach (var map in Assets.GameMaps) Engine.RegisterScene(Assets.SceneOf(map), () => Rounds.BuildMap(map));
        SceneManager.LoadScene("Title");
        Engine.Frame();
    }

    /// <summary>An EventSystem for a scene's menus, selecting first at start.</summary>
    public static EventSystem EventSystem(GameObject first = null) {
        var go = Make.Go("EventSystem");
        var es = go.AddComponent<EventSystem>();
        es.firstSelectedGameObject = first;
        go.AddComponent<ControllerEventSystem>();
        return es;
    }

    static void title() {
        var master = persistent();
        var es = EventSystem();
        var canvas = Make.Ui("Canvas", null);
        var title = canvas.AddComponent<TitleScene>();
        title.loadingScreen = Make.Panel("TitleLoading", canvas.transform, 0);
        var singlePlayer = Make.Button("Singleplayer", canvas.transform, title.goToSingleplayer);
        Make.Button("Multiplayer", canvas.transform, title.goToMultiplayer);
        Make.Button("Quit", canvas.transform, master.quit);
        title.singlePLayer = singlePlayer.gameObject;
        es.firstSelectedGameObject = singlePlayer.gameObject;
        Make.Text("Version", canvas.transform).gameObject.AddComponent<GameVersion>();
        title.cover = Make.Panel("Cover", canvas.transform);
        Make.Text("Cover", title.cover.transform, "PRESS ANY KEY");
    }

    /// <summary>The objects that live on through every scene (DontDestroyOnLoad in their Awake).</summary>
    static GameMaster persistent() {
        Make.Go("ConfigHandler").AddComponent<ConfigHandler>();
        Make.Go("Rewired Input Manager").AddComponent<PlayerUserDataStore>();

        var career = Make.Go("Career").AddComponent<CareerProgress.Career>();
        var achievements = Make.Go("CreditBasedAchievements", career.transform).AddComponent<CreditBasedAchievements>();
        achievements.busPrefabs = Assets.Buses;
        achievements.scenePrefabConfigs = Assets.Maps;
        typeof(CareerProgress.Career).GetField("creditBasedAchievements", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(career, achievements);
        Make.Go("SteamHandler").AddComponent<SteamHandler>();
        Make.Go("SteamAchievementHandler").AddComponent<SteamAchievementHandler>();
        Make.Go("ScreenshotHandler").AddComponent<ScreenshotHandler>();

        var master = Make.Go("GameMaster").AddComponent<GameMaster>();
        master.defaultBus = BusNames.BusName.TRANSIT;
        master.scenePrefabConfigs = Assets.Maps;
        var drives = Make.Go("BusDriveConfigs", master.transform).AddComponent<BusDriveConfigs>();
        drives.classic = Assets.ClassicDrive; drives.endless = Assets.EndlessDrive; drives.lobby = Assets.LobbyDrive;
        master.busDriveConfigs = drives;
        var music = Make.Go("Music", master.transform).AddComponent<BackgroundMusic>();
        music.songsForScenes = new[] { Make.Sound("MenuSong", music.transform), Make.Sound("ParisSong", music.transform), Make.Sound("CitySong", music.transform) };
        foreach (var song in music.songsForScenes) song.loop = true;
        music.songNames = new[] { "Menu", "Paris", "City" };
        master.music = music;
        var repository = Make.Go("Leaderboards", master.transform).AddComponent<LeaderboardRepository>();
        repository.client = repository.gameObject.AddComponent<ZenritroClient>();
        repository.client.publicKeys = Assets.PublicKeys;
        repository.client.privateKeys = Assets.PrivateKeys;
        repository.client.serverAddress = Settings.LeaderboardServer;
        var sounds = Make.Add<UISounds>(Make.Go("UISounds", master.transform));

        var loader = Make.Go("GamePlayerLoader", master.transform).AddComponent<GamePlayerLoaderManager>();
        loader.defaultGameMode = GameMode.Classic;
        loader.gameModePrefabs = Assets.GameModes;
        master.gamePlayerLoader = loader;
        var single = Make.Go("SinglePlayerLoader", loader.transform).AddComponent<SinglePlayerLoader>();
        single.hudHandlerPrefab = Rounds.Hud;
        single.timeRaceHUDPrefab = Rounds.TimeRaceHud;
        single.gameControllerPrefab = Rounds.GameController;
        set(single, "slowTimeHandler", Make.Go("SlowTime", single.transform).AddComponent<SlowTimeHandler>());
        var factory = Make.Go("GameModeHandlerFactory", single.transform).AddComponent<GameModeHandlerFactory>();
        set(factory, "gameModePrefabs", Assets.GameModes);
        set(single, "_gameModeHandlerFactory", factory);
        var multi = Make.Go("MultiplayerGameplayLoader", loader.transform).AddComponent<MultiplayerGameplayLoader>();
        multi.multiplayerUiPrefab = Online.Ui;
        multi.multiplayerControllerPrefab = Online.Controller;
        multi.gameModePrefabs = Assets.GameModes;

        var loading = Make.Go("LoadingScreen").AddComponent<LoadingScreen>();
        loading.screen = Make.Panel("LoadingCover", loading.transform, 0);
        loading.loadingAnim = Make.Panel("LoadingAnim", loading.transform, 0);
        Make.Text("Loading", loading.loadingAnim.transform, "LOADING");

        var settings = Make.Go("Settings");
        var graphics = settings.AddComponent<GraphicsSettings>();
        graphics.postProcessingStacks = SettingsPanels.Stacks();
        settings.AddComponent<global::Settings>().bgMusic = music;

        var factoryOfBuses = Make.Go("BusFactory").AddComponent<BusFactory>();
        factoryOfBuses.busPrefabs = Assets.Buses;
        factoryOfBuses.arrow = Rounds.Arrow;
        factoryOfBuses.gps = Rounds.Gps;
        Make.Add<AudioMixers>(Make.Go("AudioMixers"));
        return master;
    }

    /// <summary>Sets a [SerializeField] private field, as the editor does.</summary>
    public static void set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
            .SetValue(target, value);
}
