/*
 * Numbers the maps from one, so zero, the default, matches no named map.
 */
namespace MapNames
{
    public enum Map
    {
        MENU = 1,
        PARIS,
        SUBURBS,
        MIAMI,
        MUSEUM,
        RING,
        CORIOLIS,
        ENDLESS,
        INTERSECT,
        CAVE,
        SEATTLE,
        PARIS_NIGHT,
        DORM,
        MULTIPLAYER_LOBBY,
        CHICAGO,
        /// <summary>
        /// TEST is fixed at 100, so TITLE_MENU is set explicitly to 16, right after CHICAGO's 15.
        /// </summary>
        TEST = 100,
        TITLE_MENU = 16,
        BUNKER,
        VERTICAL,
        FLOATING
    }
}
