// The settings and key-binding panels that the lobby and the pause menu hold.
using UnityEngine;

public static class SettingsPanels {
    /// <summary>Adds the settings panel (audio, graphics, language) and the key bindings under the canvas.</summary>
    public static void Add(Transform canvas) {
    }
}
