// The game maps' scenes and the single-player round's prefabs.
using UnityEngine;

public static class Rounds {
    public static GameObject Hud, TimeRaceHud, GameController, Arrow, Gps;

    /// <summary>Builds the single-player prefabs and fills the shared assets (buses, game modes, drive configs).</summary>
    public static void BuildAssets() {
    }

    public static void BuildMap(MapNames.Map map) {
        Boot.EventSystem();
    }
}
