/*
 * Asset that holds one leaderboard key string per map, filled in the editor. getKey returns the
 * key for the given map, and an empty string means the map has no leaderboard.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LeaderboardKeys", menuName = "LeaderboardKeys")]
public class LeaderboardKeys : ScriptableObject {
    public string paris;
    public string suburb;
    public string miami;
    public string museum;
    public string ring;
    public string coriolis;
    public string endless;
    public string parisNight;
    public string seattle;
    public string intersect;
    public string dorm;
    public string cave;
    public string getKey(MapNames.Map mapName) {
        switch(mapName) {
            case MapNames.Map.PARIS:
                return paris;
            case MapNames.Map.SUBURBS:
                return suburb;
            case MapNames.Map.MIAMI:
                return miami;
            case MapNames.Map.MUSEUM:
                return museum;
            case MapNames.Map.RING:
                return ring;
            case MapNames.Map.CORIOLIS:
                return coriolis;
            case MapNames.Map.ENDLESS:
                return endless;
            case MapNames.Map.PARIS_NIGHT:
                return parisNight;
            case MapNames.Map.SEATTLE:
                return seattle;
            case MapNames.Map.INTERSECT:
                return intersect;
            case MapNames.Map.DORM:
                return dorm;
            case MapNames.Map.CAVE:
                return cave;
            default:
                // Any map not listed above, such as MENU, gets an empty key.
                return "";
        }
    }
}
