// The single-player menu scene.
using UnityEngine;

public static class Menu {
    public static void Build() {
        Boot.EventSystem();
    }
}
