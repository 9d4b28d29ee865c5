using System.Collections.Generic;

namespace MapNames
{
    public static class Maps
    {
        // I2 localization term of each map's display name
        public static Dictionary<Map, string> MapToTerm = new Dictionary<Map, string>()
        {
            {Map.MENU, "map_menu"},
            {Map.PARIS, "map_paris"},
            {Map.SUBURBS, "map_suburbs"},
            {Map.MIAMI, "map_miami"},
            {Map.MUSEUM, "map_museum"},
            {Map.RING, "map_ring"},
            {Map.CORIOLIS, "map_coriolis"},
            {Map.ENDLESS, "map_endless"},
            {Map.INTERSECT, "map_intersect"},
            {Map.CAVE, "map_cave"},
            {Map.SEATTLE, "map_seattle"},
            {Map.PARIS_NIGHT, "map_paris_night"},
            {Map.DORM, "map_dorm"},
            {Map.MULTIPLAYER_LOBBY, "map_multiplayer_lobby"},
            {Map.CHICAGO, "map_chicago"},
            {Map.TEST, "map_test"},
            {Map.TITLE_MENU, "map_title_menu"},
            {Map.BUNKER, "map_bunker"},
            {Map.VERTICAL, "map_vertical"},
            {Map.FLOATING, "map_floating"}
        };
    }
}
