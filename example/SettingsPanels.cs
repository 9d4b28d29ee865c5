// The settings and key-binding panels that the lobby and the pause menu hold: the settings panel
// (Audio and Graphics tabs, language), the key bindings (RebindController with its views, the
// key-polling popup and the restore-default prompt), the binding screen's prefabs, and the
// post-processing profiles that the Settings object swaps by graphics level.
using System.Linq;
using _Scripts.UI.KeybindUI;
using I2.Loc;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static class SettingsPanels {
    static KeyBindActionRowUI pcRow, padRow;
    static KeybindActionGroupUI category;

    /// <summary>Adds the settings panel (audio, graphics, language) and the key bindings under the canvas.</summary>
    public static void Add(Transform canvas) {
        settings(canvas);
        keyBindings(canvas);
    }

    /// <summary>The stacks asset of the Settings object: one profile per quality level for every scene.</summary>
    public static PostProcessingStacks Stacks() {
        var stacks = Make.Asset<PostProcessingStacks>("PostProcessingStacks");
        stacks.stacks = Assets.Maps.prefabs.Select(m => new ScenePostProcessing {
            sceneBuildName = m.sceneName,
            profiles = QualitySettings.names.Select(q => Make.Asset<PostProcessingProfile>(m.sceneName + " " + q)).ToArray(),
        }).ToArray();
        return stacks;
    }

    static void settings(Transform canvas) {
        var group = Make.Hidden("SettingsPanel", canvas);
        var ui = group.gameObject.AddComponent<SettingsUI>();
        var nav = group.gameObject.AddComponent<SettingsUiNav>();
        ui.canvasGroup = group;
        nav.settingsUI = ui;
        Make.Label("SettingsTitle", group.transform, "settings_title");
        ui.firstSelected = tab("Audio", group.transform, nav, 0).gameObject;
        tab("Graphics", group.transform, nav, 1);
        ui.container = Make.Ui("Pages", group.transform).transform;
        nav.audioOn = new[] { audio(ui.container) };
        nav.graphicsOn = new[] { graphics(ui.container) };
        nav.empty = new GameObject[0];
        Make.Label("LanguageLabel", group.transform, "settings_language");
        Boot.set(ui, "languageDropdown", Make.Ui("Language", group.transform).AddComponent<Dropdown>());
        Make.Button("Close", group.transform, ui.turnOffMenu, null, "settings_close");
    }

    static GameObject audio(Transform pages) {
        var page = Make.Ui("AudioPage", pages);
        var ui = page.AddComponent<AudioSettingsUI>();
        foreach (var (name, field) in new[] { ("Effects", "sfx"), ("Music", "bgm"), ("UI", "ui") }) {
            Make.Label(name + "Label", page.transform, "settings_" + name.ToLower());
            var slider = Make.Ui(name, page.transform).AddComponent<Slider>();
            slider.maxValue = 100;
            slider.wholeNumbers = true;
            Boot.set(ui, field + "Slider", slider);
            Boot.set(ui, field + "Value", Make.Ui(name + "Volume", page.transform).AddComponent<TextMeshProUGUI>());
        }
        return page;
    }

    static GameObject graphics(Transform pages) {
        var page = Make.Ui("GraphicsPage", pages);
        var ui = page.AddComponent<GraphicSettingsUI>();
        foreach (var (name, field) in new[] { ("Quality", "graphics"), ("Resolution", "resolutions"), ("Fps", "fps"), ("Display", "fullScreenModes") }) {
            Make.Label(name + "Label", page.transform, "settings_" + name.ToLower());
            Boot.set(ui, field, Make.Ui(name, page.transform).AddComponent<Dropdown>());
        }
        return page;
    }

    static void keyBindings(Transform canvas) {
        var group = Make.Hidden("KeyBindings", canvas);
        var go = group.gameObject;
        var rebind = go.AddComponent<RebindController>();
        var display = go.AddComponent<KeyBindDisplay>();
        Make.Label("ControlsTitle", go.transform, "input_controls");
        Boot.set(rebind, "cGroup", group);
        Boot.set(rebind, "keyBindDisplay", display);
        Boot.set(rebind, "keyBindPlayerPrefs", go.AddComponent<KeyBindPlayerPrefs>());
        Boot.set(rebind, "_inputMapEventHandler", go.AddComponent<InputMapEventHandler>());
        Boot.set(rebind, "pcBinds", Make.Button("Keyboard", go.transform, null, null, "input_keyboard"));
        Boot.set(rebind, "joystickBinds", Make.Button("Controller", go.transform, null, null, "input_controller"));
        display.pcView = view("KeyboardBindings", go.transform);
        display.joystickView = view("ControllerBindings", go.transform);
        prefabs();
        Boot.set(display, "actionRowPrefab", pcRow);
        Boot.set(display, "joystickActionRowPrefab", padRow);
        Boot.set(display, "actionCategoryPrefab", category);
        Boot.set(rebind, "restoreDefault", Make.Button("RestoreDefault", go.transform, null, null, "input_restore_default"));
        Boot.set(rebind, "done", Make.Button("Done", go.transform, null, null, "input_done"));

        var confirmGroup = Make.Hidden("ConfirmRestore", go.transform);
        var confirm = confirmGroup.gameObject.AddComponent<ConfirmLeave>();
        confirm.group = confirmGroup;
        Boot.set(confirm, "prompt", Make.Text("Prompt", confirm.transform));
        confirm.returnToLobby = Make.Button("Confirm", confirm.transform, null, null, "input_confirm");
        confirm.firstSelected = Make.Button("Cancel", confirm.transform, confirm.close, null, "input_cancel");
        Boot.set(rebind, "confirmLeave", confirm);

        var pollGroup = Make.Hidden("KeyPolling", go.transform);
        var poll = pollGroup.gameObject.AddComponent<KeyPollingUI>();
        Make.Label("PollingPrompt", poll.transform, "input_press_a_key");
        Boot.set(poll, "group", pollGroup);
        Boot.set(poll, "textUI", Make.Text("Countdown", poll.transform));
        Boot.set(rebind, "keyPollingUI", poll);
    }

    /// <summary>A binding list (keyboard and mouse, or controller): rows are drawn under its Content.</summary>
    static KeyBindView view(string name, Transform parent) {
        var group = Make.Hidden(name, parent);
        var v = group.gameObject.AddComponent<KeyBindView>();
        Boot.set(v, "cGroup", group);
        v.contentRoot = Make.Ui("Content", group.transform).transform;
        return v;
    }

    // The binding screen's prefabs: a category title, a keyboard-and-mouse row (two keys and the
    // mouse) and a controller row; the game names each drawn row "<action>-<id>".
    static void prefabs() {
        if (pcRow != null) return;
        category = Make.Ui("Category", Engine.Assets).AddComponent<KeybindActionGroupUI>();
        Boot.set(category, "category", Make.Ui("Category", category.transform).AddComponent<TextMeshProUGUI>());
        pcRow = row("ActionRow", new[] { "Key1", "Key2" }, "Mouse", null);
        padRow = row("ControllerRow", new string[0], null, "Pad");
    }

    static KeyBindActionRowUI row(string name, string[] keys, string mouse, string pad) {
        var row = Make.Ui(name, Engine.Assets).AddComponent<KeyBindActionRowUI>();
        Boot.set(row, "actionLabel", Make.Text("Action", row.transform).gameObject.AddComponent<Localize>());
        Boot.set(row, "keyboards", keys.Select(k => binding(k, row.transform)).ToArray());
        Boot.set(row, "mouse", mouse == null ? null : binding(mouse, row.transform));
        Boot.set(row, "joystick", pad == null ? null : binding(pad, row.transform));
        return row;
    }

    /// <summary>A binding button showing its key in a label of the same name.</summary>
    static KeyBindButton binding(string name, Transform parent) {
        var go = Make.Ui(name, parent);
        var b = go.AddComponent<KeyBindButton>();
        Boot.set(b, "button", go.AddComponent<Button>());
        Boot.set(b, "cGroup", go.AddComponent<CanvasGroup>());
        Boot.set(b, "label", Make.Ui(name, go.transform).AddComponent<TextMeshProUGUI>());
        Boot.set(b, "bgImage", Make.Ui("Background", go.transform).AddComponent<Image>());
        var disabled = Make.Ui("Disabled", go.transform);
        disabled.SetActive(false);
        Boot.set(b, "disabledImaged", disabled.AddComponent<Image>());
        return b;
    }

    static Button tab(string name, Transform parent, SettingsUiNav nav, int index) {
        var call = Make.Button(name, parent, null, null, "settings_" + name.ToLower()).gameObject.AddComponent<NavTab>();
        call.nav = nav;
        call.tab = index;
        call.GetComponent<Button>().onClick.AddListener(call.open);
        return call.GetComponent<Button>();
    }

}

/// <summary>A settings tab's click: SettingsUiNav.navOnClick(tab), the call with an argument that the editor stores on the button.</summary>
public class NavTab : MonoBehaviour {
    public SettingsUiNav nav;
    public int tab;
    public void open() => nav.navOnClick(tab);
}
