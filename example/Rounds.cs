// The single-player round's shared assets and prefabs: buses (RoundsBus.cs), drive configs, the GPS
// arrow, the map cameras, the game modes' state prefabs, the game controller, the HUDs
// (RoundsHud.cs) and the passengers; the game maps' scenes are in RoundsMaps.cs.
using MapNames;
using UnityEngine;

public static partial class Rounds {
    public static GameObject Hud, TimeRaceHud, GameController, Arrow, Gps;
    static GameObject camera, caveCamera;
    static GameObject[] idles, ragdolls;

    /// <summary>Builds the single-player prefabs and fills the shared assets (buses, game modes, drive configs).</summary>
    public static void BuildAssets() {
        drive(Assets.ClassicDrive, 45, 10);
        drive(Assets.EndlessDrive, 60, 10);
        drive(Assets.LobbyDrive, 30, 0);
        buildBuses();
        Arrow = gpsArrow();
        Gps = Make.Prefab("GPS");
        camera = mapCamera("Main Camera", false);
        caveCamera = mapCamera("Cave Camera", true);
        for (int i = 0; i < Assets.Maps.prefabs.Length; i++)
            if (Assets.Maps.prefabs[i].isGameMap)
                Assets.Maps.prefabs[i].cameraPrefab = Assets.Maps.prefabs[i].name == Map.CAVE ? caveCamera : camera;
        var modes = Assets.GameModes;
        modes.classic = mode<InitiateState, StartGameState, DriveState, PauseState, EndGameState>("Classic");
        modes.timeRace = mode<TimeRaceInitiate, TimeRaceStart, TimeRaceDrive, TimeRacePause, TimeRaceEnd>("TimeRace");
        modes.endless = mode<EndlessInitiateState, EndlessStartGame, EndlessDrivingState, EndlessPauseState, EndlessEndState>("Endless");
        // the aerial states for initiate and pause do nothing (and the handler casts initiate to InitiateState): it uses the common ones
        modes.aerial = mode<InitiateState, AerialStart, AerialDrive, PauseState, AerialEnd>("Aerial");
        GameController = controller();
        idles = passengers("Idle", false);
        ragdolls = passengers("Ragdoll", true);
        Hud = hud();
        TimeRaceHud = timeRaceHud();
    }

    /// <summary>The round's camera: chase camera, fly cam (off until the fly-cam state); the Cave's also checks for water.</summary>
    static GameObject mapCamera(string name, bool underwater) {
        var go = Make.Prefab(name);
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        go.AddComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
        go.AddComponent<NetworkCamera>();
        go.AddComponent<FlyCam>().enabled = false;
        if (underwater) {
            var check = go.AddComponent<CheckUnderwater>();
            check.filter = Make.Go("UnderwaterFilter", go.transform);
            check.filter.SetActive(false);
            check.waterLevel = -1000;
        }
        return go;
    }

    /// <summary>A game mode's prefab: its GameModeHandler and its six states.</summary>
    static GameObject mode<TInit, TStart, TDrive, TPause, TEnd>(string name)
        where TInit : GameState where TStart : GameState where TDrive : GameState where TPause : GameState where TEnd : GameState {
        var go = Make.Prefab(name + " Mode");
        var handler = go.AddComponent<GameModeHandler>();
        handler.inititateState = go.AddComponent<TInit>();
        handler.startState = go.AddComponent<TStart>();
        handler.driveState = go.AddComponent<TDrive>();
        handler.pauseState = go.AddComponent<TPause>();
        handler.endState = go.AddComponent<TEnd>();
        handler.flyCamState = go.AddComponent<FlyCamState>();
        return go;
    }

    /// <summary>The round's controller: state handler, score, spawn speed, the fire of a dead bus.</summary>
    static GameObject controller() {
        var go = Make.Prefab("GameController");
        var needs = go.AddComponent<BusNeeds>();
        needs.firePrefab = new[] { Make.Prefab("FireLeft").AddComponent<ParticleSystem>(), Make.Prefab("FireRight").AddComponent<ParticleSystem>() };
        var spawn = go.AddComponent<SpawnSettings>();
        spawn.speed = 15;
        var handler = go.AddComponent<GameStateHandler>();
        handler.spawnSettings = spawn;
        go.AddComponent<ScoreHandler>();
        return go;
    }

    /// <summary>The six kinds of passenger (frog man, three people, two corgis): idle ones wait at stops, ragdolls fly (no collider: nothing in the game hits them).</summary>
    static GameObject[] passengers(string kind, bool ragdoll) {
        var names = new[] { "FrogMan", "Passenger1", "Passenger2", "Passenger3", "Corgi1", "Corgi2" };
        var list = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++) {
            var go = list[i] = Make.Prefab(kind + " " + names[i]);
            if (!ragdoll) continue;
            var p = go.AddComponent<Passenger>();
            p.rigid = p.partToMove = go.AddComponent<Rigidbody>();
            p.rigid.mass = 60;
            p.animator = go.AddComponent<Animator>();
            p.mesh = Make.Go("Mesh", go.transform).transform;
            p.hitMarker = Make.Sound("HitMarker", go.transform);
            p.yell = Make.Sound("Yell", go.transform);
        }
        return list;
    }
}
