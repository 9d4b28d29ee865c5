// The multiplayer round's prefabs.
using UnityEngine;

public static class Online {
    public static GameObject Ui, Controller;

    /// <summary>Builds the multiplayer prefabs and registers the networked ones with Photon.</summary>
    public static void BuildAssets() {
    }
}
