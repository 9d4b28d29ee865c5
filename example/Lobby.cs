// The multiplayer lobby scene.
using UnityEngine;

public static class Lobby {
    public static void Build() {
        Boot.EventSystem();
    }
}
