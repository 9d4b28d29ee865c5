// The game maps' scenes and the single-player round's prefabs.
using UnityEngine;

public static class Rounds {
    public static void BuildMap(MapNames.Map map) {
    }
}
