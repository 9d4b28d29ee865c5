// The game's assets (ScriptableObjects and prefabs) that the scenes and the persistent objects
// share. Boot builds them once; each part of the start fills its own.
using System.IO;
using System.Linq;
using MapNames;
using UnityEngine;
using static GameMode;

public static class Assets {
    public static ScenePrefabConfigs Maps;
    public static BusPrefabs Buses;
    public static GameModePrefabs GameModes;
    public static NetworkDriveConfig ClassicDrive, EndlessDrive, LobbyDrive;
    public static LeaderboardKeys PublicKeys, PrivateKeys;

    /// <summary>The maps: scene (named map_X, as the game names Paris's), modes, credits to unlock, as the editor's ScenePrefabs asset held them.</summary>
    static readonly (Map map, string scene, string display, bool game, bool multiplayer, bool hidden, int credits, GameMode[] modes)[] table = {
        (Map.TITLE_MENU, "Title", "Title", false, false, true, 0, new GameMode[0]),
        (Map.MENU, "Menu", "Menu", false, false, true, 0, new GameMode[0]),
        (Map.MULTIPLAYER_LOBBY, "Lobby", "Lobby", false, false, true, 0, new GameMode[0]),
        (Map.PARIS, "map_Paris", "Paris", true, true, false, 0, new[] { Classic, TimeRace, Endless, Multiplayer, M_Pacifist, M_First_To }),
        (Map.SUBURBS, "map_Suburbs", "Suburbs", true, true, false, 500, new[] { Classic, TimeRace, Multiplayer, M_Pacifist, M_First_To }),
        (Map.MIAMI, "map_Miami", "Miami", true, false, false, 1500, new[] { Classic, TimeRace }),
        (Map.MUSEUM, "map_Museum", "Museum", true, false, false, 3000, new[] { Classic, TimeRace }),
        (Map.RING, "map_Ring", "Ring", true, false, false, 5000, new[] { Classic, Endless }),
        (Map.CORIOLIS, "map_Coriolis", "Coriolis", true, false, false, 8000, new[] { Classic, TimeRace }),
        (Map.ENDLESS, "map_Endless", "Endless", true, false, false, 2000, new[] { Endless }),
        (Map.CAVE, "map_Cave", "Cave", true, false, false, 0, new[] { Aerial }),
        (Map.PARIS_NIGHT, "map_ParisNight", "Paris Night", true, false, true, 0, new[] { Classic, TimeRace, Endless }),
    };

    public static void Build(StartSettings settings) {
        Maps = ScriptableObject.CreateInstance<ScenePrefabConfigs>();
        Maps.prefabs = table.Select(m => new ScenePrefabConfig {
            name = m.map, sceneName = m.scene, displayName = m.display, isGameMap = m.game, isMenu = !m.game,
            isMultiplayerEnabled = m.multiplayer, isHidden = m.hidden, credits = m.credits, gameModes = m.modes,
        }).ToArray();
        Buses = ScriptableObject.CreateInstance<BusPrefabs>();
        Buses.prefabs = new BusPrefab[0];
        GameModes = ScriptableObject.CreateInstance<GameModePrefabs>();
        ClassicDrive = ScriptableObject.CreateInstance<NetworkDriveConfig>();
        EndlessDrive = ScriptableObject.CreateInstance<NetworkDriveConfig>();
        LobbyDrive = ScriptableObject.CreateInstance<NetworkDriveConfig>();
        PublicKeys = ScriptableObject.CreateInstance<LeaderboardKeys>();
        PrivateKeys = ScriptableObject.CreateInstance<LeaderboardKeys>();
        foreach (var line in File.ReadAllLines(StandIn.Engine.DataFile("leaderboard-keys.tsv")).Skip(1)) {
            var cells = line.Split('\t');
            if (cells.Length < 3) continue;
            var field = typeof(LeaderboardKeys).GetField(cells[0]);
            field.SetValue(PublicKeys, cells[1]);
            field.SetValue(PrivateKeys, cells[2]);
        }
    }

    /// <summary>The scene names of the maps, for registering their scenes.</summary>
    public static string SceneOf(Map map) => table.First(m => m.map == map).scene;
    public static Map[] GameMaps => table.Where(m => m.game).Select(m => m.map).ToArray();
}
