using UnityEngine;

public class AllowedConfigs
{
    public static MapNames.Map[] allowedLeaderboards = {MapNames.Map.PARIS,
                                                            MapNames.Map.SUBURBS,
                                                            MapNames.Map.MIAMI,
                                                            MapNames.Map.MUSEUM,
                                                            MapNames.Map.RING,
                                                            MapNames.Map.CORIOLIS,
                                                            MapNames.Map.INTERSECT,
                                                            MapNames.Map.SEATTLE,
                                                            MapNames.Map.DORM
    };

    public static MapNames.Map[] betaMaps = new MapNames.Map[0];

    public static bool doesMapHaveLeaderboard(MapNames.Map currentMap)
    {
        return System.Array.Exists(
            allowedLeaderboards,
            map => map == currentMap
        );
    }

    public static bool isMapBeta(MapNames.Map currentMap)
    {
        return System.Array.Exists(
            betaMaps,
            map => map == currentMap
        );
    }
}
