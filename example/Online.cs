// The multiplayer round's prefabs.
using UnityEngine;

public static class Online {
    public static GameObject Ui, Controller;

    /// <summary>Builds the multiplayer prefabs and registers the networked ones with Photon.</summary>
    public static void BuildAssets() {
    }

    /// <summary>Adds a game map's multiplayer objects (spawn points, ...) to its scene; Rounds.BuildMap calls it.</summary>
    public static void AddToMap(MapNames.Map map) {
    }
}
