/*
 * Persistent singleton that applies the saved player settings and tracks whether the player is
 * using keyboard and mouse or a controller. Start sets the saved language, then applies quality,
 * resolution, frame cap and the three volume levels from ConfigHandler.Config. Every scene load
 * reapplies the graphics level so the new scene gets its matching post-processing profile. Update
 * checks input every frame and, when the other device is used, switches inputType, cursor
 * visibility and controller selection. Language and graphics changes are saved to the config at
 * once.
 */
using Rewired;
using UnityEngine;
using Helpers;
using UnityEngine.SceneManagement;

public class Settings : MonoBehaviour {
    public BackgroundMusic bgMusic;
    GraphicsSettings graphicsSettings;
    public static Settings script;
    public static InputType inputType;
    private ControllerEventSystem controllerES;
    public static int[] fpsCaps;


    #region "Singleton"
    void Awake() {
        if (!script) {
            this.graphicsSettings = GetComponent<GraphicsSettings>();
            DontDestroyOnLoad(this.gameObject);
            Settings.script = this;
            // Frame-cap choices are indexed by fpsCap; -1 is Unity's value for no explicit target
            // frame rate.
            Settings.fpsCaps = new int[] { 30, 60, 120, -1 };
        } else {
            Destroy(this.gameObject);
        }
    }
    #endregion

    private Player player;
    
    void Start() {
        // The saved language choice comes back at every start.
        SetLanguage(ConfigHandler.Config.language);
        player = ReInput.players.GetPlayer(0);
        controllerES = FindObjectOfType<ControllerEventSystem>();
        controllerES.useFirstSelected();
        ApplyPreferredScreenSettings();
        ApplyPreferredSoundSettings();
    }

    void OnEnable() {
        // Only the kept instance listens: a duplicate is destroyed at the end of the frame, after
        // the scene load it would otherwise handle without its graphicsSettings.
        if (script == this) SceneManager.sceneLoaded += OnSceneLoaded;
    }
    void OnDestroy() {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        // Each scene has its own camera and profiles, so the saved graphics level is applied again
        // for the new scene.
        ApplyGraphicsSettingForScene(ConfigHandler.Config.graphicsLevel);
    }

    void Update() {
        listenForInputType();
    }

    private void ApplyPreferredScreenSettings() {
        ApplyGraphicsSettingForScene(ConfigHandler.Config.graphicsLevel);
        GraphicsSettings.setResolution(ConfigHandler.Config.resolutionLevel);
        SetFPSLimit(ConfigHandler.Config.fpsCap);
    }

    private void ApplyPreferredSoundSettings() {
        AudioMixers.script.setBgmVolume(ConfigHandler.Config.bgmLevel);
        AudioMixers.script.setEffectsVolume(ConfigHandler.Config.sfxLevel);
        AudioMixers.script.setUiVolume(ConfigHandler.Config.uiLevel);
    }

    public void SetLanguage(string desiredLanguage) {
        var translationExists = I2.Loc.LocalizationManager.HasLanguage(desiredLanguage);
        if (!translationExists) {
            // Unknown languages are ignored, and the saved language stays as it was.
            return;
        }
        I2.Loc.LocalizationManager.CurrentLanguage = desiredLanguage;
        ConfigHandler.Config.language = desiredLanguage;
        ConfigHandler.saveConfig();
    }

    public void setFullScreenMode(FullScreenMode mode) {
        // Screen.fullScreen is true only for exclusive mode; windowed and borderless modes set it
        // false before fullScreenMode is assigned.
        Screen.fullScreen = mode == FullScreenMode.ExclusiveFullScreen;
        Screen.fullScreenMode = mode;
    }
    public void ApplyGraphicsSettingForScene(int graphicsLevel) {
        // The Unity quality level is clamped to 0 to 3, while the unclamped value is passed on and
        // saved; e.g. level 5 uses quality 3 and stores 5.
        QualitySettings.SetQualityLevel(Mathf.Clamp(graphicsLevel, 0, 3));
        graphicsSettings.updateSceneGraphics(graphicsLevel);
        ConfigHandler.Config.graphicsLevel = graphicsLevel;
        ConfigHandler.saveConfig();
    }

    public static void SetFPSLimit(int index) {
        // The index must be 0 to 3; for example, 1 gives a 60 fps target.
        Application.targetFrameRate = Settings.fpsCaps[index];
    }

    public static bool isController() {
        return Settings.inputType == InputType.Controller;
    }

    /// <summary>
    /// Switching from keyboard to controller happens on any non-zero joystick axis or pressed
    /// joystick button. Switching back happens on any keyboard key or vertical mouse movement.
    /// Horizontal mouse movement alone does not count.
    /// </summary>
    private void listenForInputType() {
        // Assuming they can't press a button and press their mouse at the same time
        if (Settings.inputType == InputType.Keyboard) {
            if (touchedController(player)) {
                Settings.inputType = InputType.Controller;
                controllerES.useFirstSelected();
                CursorHelper.showCursor(false);
            }
        }
        var anyMouseInput = Input.GetAxis("Mouse Y") != 0;
        // && binds looser than |, so this reads as controller mode and (any key or mouse
        // movement).
        if (isController() && player.controllers.Keyboard.GetAnyButton() | anyMouseInput) {
            Settings.inputType = InputType.Keyboard;
            CursorHelper.showCursor(true);
        }
    }
    private bool touchedController(Player player) {
        for (int i = 0; i < player.controllers.joystickCount; i++) {
            var joystick = player.controllers.Joysticks[i];
            if (anyControllerAxis(joystick) || joystick.GetAnyButton()) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true at the first axis whose value is not exactly zero.
    /// </summary>
    private bool anyControllerAxis(Joystick joystick) {
        for (int i = 0; i < joystick.axisCount; i++) {
            if (joystick.Axes[i].value != 0) {
                return true;
            }
        }
        return false;
    }
}
