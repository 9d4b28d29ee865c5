// The game maps' scenes. Paris (and Paris Night) is one street along +z: the bus starts at its south
// end, and a plain drive (no keys: the bus keeps its minimum speed) passes the bus stops (z 90 to 150), then
// the drop-offs (z 175 to 205), then meets the wall at its north end (z 300). A side street on the left
// (x < -14, z 30..80) leads to the trigger that loads Paris Night; on the right the street opens
// (z 40..250) onto a wide square, room for a lap at full speed that comes back up the street past the
// stops and the drop-offs (the README's long round). The Cave is a closed hall whose water rises from
// the floor (Aerial). The other maps share an arena of stops and drop-offs around the start.
using MapNames;
using UnityEngine;

public static partial class Rounds {
    const int WorldLayer = 8;

    public static void BuildMap(Map map) {
        Boot.EventSystem();
        Make.Go("InGameConfig").AddComponent<InGameConfig>();
        var pool = Make.Go("PassengerPool").AddComponent<PassengerPool>();
        pool.idlePrefabs = idles;
        pool.ragdollPrefabs = ragdolls;
        if (map == Map.PARIS || map == Map.PARIS_NIGHT) paris(map);
        else if (map == Map.CAVE) cave();
        else arena(map);
        Online.AddToMap(map);
    }

    static void paris(Map map) {
        spawns(new Vector3(0, 0.05f, 0), new Vector3(-7, 0.05f, -12), new Vector3(7, 0.05f, -12), new Vector3(0, 0.05f, -24));
        wall("WestWallSouth", new Vector3(-14.5f, 20, 0), new Vector3(1, 40, 60));
        wall("WestWallNorth", new Vector3(-14.5f, 20, 190), new Vector3(1, 40, 220));
        wall("EastWallSouth", new Vector3(14.5f, 20, -80), new Vector3(1, 40, 240));
        wall("EastWallNorth", new Vector3(14.5f, 20, 375), new Vector3(1, 40, 250));
        wall("SideStreetSouth", new Vector3(-37.5f, 20, 29.5f), new Vector3(46, 40, 1));
        wall("SideStreetNorth", new Vector3(-37.5f, 20, 80.5f), new Vector3(46, 40, 1));
        wall("SideStreetEnd", new Vector3(-60.5f, 20, 55), new Vector3(1, 40, 52));
        wall("SouthWall", new Vector3(0, 20, -30.5f), new Vector3(30, 40, 1));
        wall("NorthWall", new Vector3(0, 20, 300.5f), new Vector3(30, 40, 1));
        // the square east of the street: the README's lap, a circle of about 300 m, stays 50 m inside it
        wall("SquareSouth", new Vector3(345, 20, -200), new Vector3(660, 40, 1));
        wall("SquareNorth", new Vector3(345, 20, 500), new Vector3(660, 40, 1));
        wall("SquareEast", new Vector3(675, 20, 150), new Vector3(1, 40, 700));
        // five stops in a row (they light at random: a plain drive meets a lit one); they and the drop-offs stand 3 m
        // right of the middle, where both the plain drive and the lap (1 to 10 m right of the middle) meet them
        busStops(new Vector3(3, 0, 90), new Vector3(3, 0, 105), new Vector3(3, 0, 120), new Vector3(3, 0, 135), new Vector3(3, 0, 150));
        // three along the street, so that a plain drive meets whichever is open and multiplayer keeps two open with one to move to
        dropOffs(new[] { ("drop_off_opera", new Vector3(3, 0, 175)), ("drop_off_louvre", new Vector3(3, 0, 190)), ("drop_off_notre_dame", new Vector3(3, 0, 205)) });
        if (map == Map.PARIS) {
            var night = trigger("NightParisGate", new Vector3(-40, 0, 55), new Vector3(8, 8, 50));
            night.AddComponent<EasterNightParis>();
        }
    }

    static void cave() {
        spawns(new Vector3(0, 0.05f, -150), new Vector3(20, 0.05f, -150), new Vector3(-20, 0.05f, -150), new Vector3(40, 0.05f, -150));
        box(200);
        busStops(new Vector3(0, 0, -110), new Vector3(0, 0, -80), new Vector3(0, 0, -50)); // in a row: the drive to the drop-off meets a lit one
        dropOffs(new[] { ("drop_off_cave_ledge", Vector3.zero) });
        // the water: its surface is the CaveWater's height (the floor's at first); the volume below slows what enters it
        var water = Make.Go("CaveWater");
        water.AddComponent<CaveWater>();
        var volume = trigger("WaterVolume", Vector3.zero, new Vector3(420, 200, 420));
        volume.transform.SetParent(water.transform, false);
        volume.transform.localPosition = new Vector3(0, -200, 0);
        volume.layer = 4;
        volume.AddComponent<UnderwaterDrag>();
    }

    static void arena(Map map) {
        spawns(new Vector3(0, 0.05f, -200), new Vector3(30, 0.05f, -200), new Vector3(-30, 0.05f, -200), new Vector3(60, 0.05f, -200));
        box(300);
        busStops(new Vector3(0, 0, -120), new Vector3(150, 0, -50), new Vector3(-150, 0, 50), new Vector3(0, 0, 120), new Vector3(150, 0, 180));
        dropOffs(new[] { ("drop_off_default", new Vector3(0, 0, 0)), ("drop_off_default", new Vector3(-180, 0, -180)), ("drop_off_default", new Vector3(180, 0, 200)) });
        trigger("Pit", new Vector3(-250, 0, 250), new Vector3(40, 4, 40)).AddComponent<Killbox>();
    }

    // ---- the parts ----

    /// <summary>The spawn points: the first is the single-player start (and multiplayer player 1's); the bus faces +z.</summary>
    static void spawns(params Vector3[] points) {
        var go = Make.Go("PlayerSpawnPoints");
        for (int i = 0; i < points.Length; i++) Make.Go("Spawn" + (i + 1), go.transform, points[i]);
        go.AddComponent<PlayerSpawnPoints>();
    }

    /// <summary>Bus stops: a trigger tagged BusStop with its zone, its light (Indicator) and where its passengers wait.</summary>
    static void busStops(params Vector3[] at) {
        var manager = Make.Go("BusStops").AddComponent<BusStopManager>();
        for (int i = 0; i < at.Length; i++) {
            var stop = trigger("BusStop" + (i + 1), at[i], new Vector3(12, 4, 6));
            stop.transform.SetParent(manager.transform, true);
            stop.tag = "BusStop";
            var zone = stop.AddComponent<BusStopZone>();
            zone.indicator = Make.Go("Indicator", stop.transform);
            zone.indicator.SetActive(false);
            zone.passengers = Make.Go("Passengers", stop.transform, new Vector3(8, 0, 0));
        }
    }

    /// <summary>Drop-offs (inactive until the manager opens one): a trigger named by its term; DropOff puts it on the DropOff layer.</summary>
    static void dropOffs((string term, Vector3 at)[] list) {
        var manager = Make.Go("DropOffs").AddComponent<DropOffManager>();
        foreach (var (term, at) in list) {
            var go = trigger("DropOff " + term, at, new Vector3(16, 12, 8));
            go.GetComponent<BoxCollider>().center = Vector3.zero;   // reaches below it too: a bus on the floor meets one risen a little with the water
            go.transform.SetParent(manager.transform, true);
            var dropOff = go.AddComponent<DropOff>();
            dropOff.dropOffTerm = term;
            Boot.set(dropOff, "worldSpaceDisplays", new I2.Loc.Localize[0]);
        }
    }

    /// <summary>Four walls around a square of that half size.</summary>
    static void box(float half) {
        wall("NorthWall", new Vector3(0, 20, half), new Vector3(2 * half, 40, 1));
        wall("SouthWall", new Vector3(0, 20, -half), new Vector3(2 * half, 40, 1));
        wall("EastWall", new Vector3(half, 20, 0), new Vector3(1, 40, 2 * half));
        wall("WestWall", new Vector3(-half, 20, 0), new Vector3(1, 40, 2 * half));
    }

    static GameObject wall(string name, Vector3 center, Vector3 size) {
        var go = Make.Go(name, null, center);
        go.layer = WorldLayer;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>A trigger box standing on the ground at that point.</summary>
    static GameObject trigger(string name, Vector3 at, Vector3 size) {
        var go = Make.Go(name, null, at);
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0, size.y / 2, 0);
        box.size = size;
        return go;
    }
}
