using System.IO;
using System.Linq;
using I2.Loc;
using MapNames;
using Rewired;
using StandIn;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class SettingsTests {
    /// <summary>A started game in the lobby (in that save folder), with the settings panel open when asked.</summary>
    static Game lobby(string folder = null, bool settings = false) {
        var game = new Game(folder);
        game.Run("key Space", "click Multiplayer", "wait 3");
        Assert.StartsWith("scene: Lobby", game.Show());
        if (settings) game.Run("click Settings", "wait 0.5");
        return game;
    }

    static Game controls() {
        var game = lobby();
        game.Run("click Controls", "wait 0.5");
        return game;
    }

    static string config(Game game) => File.ReadAllText(Path.Combine(game.Folder, "player.config"));
    static string[] options(string dropdown) => Widgets.Find(dropdown).GetComponent<Dropdown>().options.Select(o => o.text).ToArray();
    static float volume(UnityEngine.Audio.AudioMixer mixer) { mixer.GetFloat("MyExposedParam", out float v); return v; }
    static Player player => ReInput.players.GetPlayer(0);

    [Fact]
    public void GraphicsChoicesApplyAtOnceAreSavedAndTheNextStartAppliesThem() {
        string folder;
        using (var game = lobby(settings: true)) {
            folder = game.Folder;
            game.Run("click Graphics");
            Assert.Equal(QualitySettings.names, options("Quality"));
            Assert.Equal(new[] { "2560x1440", "1920x1080", "1280x720" }, options("Resolution"));
            Assert.Equal(new[] { "30", "60", "120", "Unlimited" }, options("Fps"));
            Assert.Equal(new[] { "Windowed", "ExclusiveFullScreen" }, options("Display"));
            game.Run("set Fps Unlimited");
            Assert.Equal(-1, Application.targetFrameRate);
            game.Run("set Quality 0", "set Resolution 2", "set Fps 2", "set Display 1");
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal((1280, 720), (Screen.width, Screen.height));
            Assert.Equal(120, Application.targetFrameRate);
            Assert.Equal(FullScreenMode.ExclusiveFullScreen, Screen.fullScreenMode);
            Assert.Contains("\"graphicsLevel\":0,\"resolutionLevel\":2,", config(game));
            Assert.Contains("\"fpsCap\":2,", config(game));
        }
        using (var game = lobby(folder, settings: true)) {
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal((1280, 720), (Screen.width, Screen.height));
            Assert.Equal(120, Application.targetFrameRate);
            var shown = game.Run("click Graphics", "show");
            Assert.Contains("Quality: Low\n", shown);
            Assert.Contains("Resolution: 1280x720\n", shown);
            Assert.Contains("Fps: 120\n", shown);
        }
    }

    [Fact]
    public void AudioSlidersSetTheirMixersShowTheValueAreSavedAndTheNextStartAppliesThem() {
        string folder;
        using (var game = lobby(settings: true)) {
            folder = game.Folder;
            game.Run("set Music 40", "set Effects 0", "set UI 100");
            var shown = game.Show();
            Assert.Contains("MusicVolume: 40\n", shown);
            Assert.Contains("EffectsVolume: 0\n", shown);
            Assert.Contains("UIVolume: 100\n", shown);
            var mixers = AudioMixers.script;
            Assert.Equal(-3f, volume(mixers.bgm), 3);
            Assert.Equal(-100f, volume(mixers.busSounds));
            Assert.Equal(-100f, volume(mixers.gameSounds));
            Assert.Equal(15f, volume(mixers.ui), 3);
            Assert.Contains("\"sfxLevel\":0,\"bgmLevel\":40,\"uiLevel\":100,", config(game));
            game.Run("click Close", "wait 0.5");
            Assert.DoesNotContain("MusicVolume", game.Show());
        }
        using (var game = lobby(folder, settings: true)) {
            var mixers = AudioMixers.script;
            Assert.Equal(-3f, volume(mixers.bgm), 3);
            Assert.Equal(-100f, volume(mixers.gameSounds));
            Assert.Equal(15f, volume(mixers.ui), 3);
            var shown = game.Show();
            Assert.Contains("MusicVolume: 40\n", shown);
            Assert.Contains("EffectsVolume: 0\n", shown);
            Assert.Contains("UIVolume: 100\n", shown);
        }
    }

    [Fact]
    public void ALanguageChoiceRetranslatesAtOnceIsSavedAndTheNextStartComesUpInIt() {
        string folder;
        using (var game = lobby(settings: true)) {
            folder = game.Folder;
            Assert.Equal(new[] { "English", "French" }, options("Language"));
            Assert.Contains("MusicLabel: Music\n", game.Show());
            game.Run("set Language French");
            var shown = game.Show();
            Assert.Contains("SettingsTitle: Paramètres\n", shown);
            Assert.Contains("MusicLabel: Musique\n", shown);
            Assert.Contains("\"language\":\"French\"", config(game));
        }
        using (var game = lobby(folder, settings: true)) {
            Assert.Equal("French", LocalizationManager.CurrentLanguage);
            var shown = game.Show();
            Assert.Contains("Language: French\n", shown);
            Assert.Contains("MusicLabel: Musique\n", shown);
            game.Run("click Controls", "wait 0.5");
            Assert.Contains("Action: Sauter\nKey1: Space\n", game.Show());
        }
    }

    [Fact]
    public void SavedLanguagesAreMatchedWithoutCaseAndUnknownOnesFallBackToEnglish() {
        var folder = Path.Combine(Path.GetTempPath(), "busgame-test-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "player.config"), "{\"graphicsLevel\":1,\"fpsCap\":0,\"language\":\"french\"}");
        using (var game = lobby(folder, settings: true)) {
            Assert.Equal("French", LocalizationManager.CurrentLanguage);
            Assert.Contains("Language: French\n", game.Show());
        }
        File.WriteAllText(Path.Combine(folder, "player.config"), "{\"graphicsLevel\":1,\"fpsCap\":0,\"language\":\"Klingon\"}");
        using (var game = lobby(folder, settings: true)) {
            Assert.Equal("English", LocalizationManager.CurrentLanguage);
            Assert.Contains("Language: English\n", game.Show());
            Assert.Contains("SettingsTitle: Settings\n", game.Show());
        }
    }

    [Fact]
    public void AMissingEmptyOrBrokenConfigGivesTheDefaultsAndAMissingOneIsWritten() {
        using (var game = new Game()) {
            Assert.Contains("\"graphicsLevel\":1,\"resolutionLevel\":0,\"sfxLevel\":10,\"bgmLevel\":10,\"uiLevel\":10,\"fpsCap\":0,", config(game));
            Assert.Equal(30, Application.targetFrameRate);
        }
        foreach (var text in new[] { "", "{not json" }) {
            var folder = Path.Combine(Path.GetTempPath(), "busgame-test-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "player.config"), text);
            using var game = new Game(folder);
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.Equal(30, Application.targetFrameRate);
            Assert.Equal("English", ConfigHandler.Config.language);
            Assert.Equal((2560, 1440), (Screen.width, Screen.height));
        }
    }

    [Fact]
    public void ClickingABindingPollsTheNextKeyWhichReplacesItAndDrivesTheActionAtOnce() {
        using var game = controls();
        var shown = game.Show();
        Assert.Contains("Category: Driving\nAction: Accelerate\nKey1: W\n", shown);
        Assert.Contains("Category: Misc\n", shown);
        Assert.Contains("Category: Camera\n", shown);
        Assert.Contains("Action: Jump\nKey1: Space\n", shown);
        Assert.Contains("Action: Use Power-Up\nKey1: F\nMouse: Left Mouse Button\n", shown);
        game.Run("click Jump-7/Key1");
        shown = game.Show();
        Assert.Contains("PollingPrompt: Press a key\nCountdown: 5\n", shown);
        game.Run("key J");
        shown = game.Show();
        Assert.DoesNotContain("PollingPrompt", shown);
        Assert.Contains("Action: Jump\nKey1: J\n", shown);
        game.Run("key J");
        Assert.True(player.GetButtonDown("Jump"));
        game.Run("key Space");
        Assert.False(player.GetButton("Jump"));
        game.Run("click Done", "wait 0.5");
        Assert.DoesNotContain("Action: Jump", game.Show());
        Assert.False(RebindController.Instance.IsOpen);
    }

    [Fact]
    public void AnEmptySlotAddsABindingAndAnAxisRowBindsItsOwnPole() {
        using var game = controls();
        game.Run("click Jump-7/Key2", "key J");
        Assert.Contains("Action: Jump\nKey1: Space\nKey2: J\n", game.Show());
        game.Run("key J");
        Assert.True(player.GetButton("Jump"));
        game.Run("key Space");
        Assert.True(player.GetButton("Jump"));

        game.Run("click Turn Left-1/Key1", "key K");
        Assert.Contains("Action: Turn Left\nKey1: K\n", game.Show());
        game.Run("key K");
        Assert.Equal(-1f, player.GetAxisRaw("Turn"));
        game.Run("key D");
        Assert.Equal(1f, player.GetAxisRaw("Turn"));
        game.Run("key A");
        Assert.Equal(0f, player.GetAxisRaw("Turn"));
    }

    [Fact]
    public void ThePollingPopupTimesOutKeepingTheBindingAndGivesTheMenuKeysBack() {
        using var game = controls();
        game.Run("click Jump-7/Key1", "wait 2");
        Assert.Contains("Countdown: 3\n", game.Show());
        game.Run("wait 3.1");
        var shown = game.Show();
        Assert.DoesNotContain("PollingPrompt", shown);
        Assert.Contains("Action: Jump\nKey1: Space\n", shown);
        game.Run("key J");
        Assert.DoesNotContain("Key1: J\n", game.Show());
        game.Run("key Escape", "wait 0.5");
        Assert.False(RebindController.Instance.IsOpen);
    }

    [Fact]
    public void RestoreDefaultAsksToConfirmAndPutsTheDefaultKeysBack() {
        using var game = controls();
        game.Run("click Jump-7/Key1", "key J", "click RestoreDefault");
        Assert.Contains("Prompt: Restore the default bindings?\nConfirm: Yes\nCancel: No\n", game.Show());
        game.Run("click Cancel", "key J");
        Assert.DoesNotContain("Prompt:", game.Show());
        Assert.True(player.GetButton("Jump"));
        game.Run("click RestoreDefault", "click Confirm", "key J");
        var shown = game.Show();
        Assert.DoesNotContain("Prompt:", shown);
        Assert.Contains("Action: Jump\nKey1: Space\n", shown);
        Assert.False(player.GetButton("Jump"));
        game.Run("key Space");
        Assert.True(player.GetButton("Jump"));
        game.Run("click Jump-7/Key1", "key K", "key K");
        Assert.True(player.GetButton("Jump"));
    }

    [Fact]
    public void AConnectedControllerShowsItsBindingsAndItsRestoreLeavesTheKeyboard() {
        using var game = controls();
        Assert.Null(Widgets.Find("Controller"));
        game.Run("click Jump-7/Key1", "key J", "joystick connect", "click Controller", "wait 0.5");
        var shown = game.Show();
        Assert.Contains("Action: Jump\nPad: A-7\n", shown);
        Assert.DoesNotContain("Key1:", shown);
        Assert.DoesNotContain("Pad: -7\n", shown);
        game.Run("click Jump-7/Pad");
        Assert.Contains("PollingPrompt:", game.Show());
        game.Run("wait 5.1");
        game.Run("click RestoreDefault", "click Confirm", "key J");
        Assert.True(player.GetButton("Jump"));
        game.Run("joystick disconnect", "wait 0.5");
        shown = game.Show();
        Assert.Null(Widgets.Find("Controller"));
        Assert.DoesNotContain("Pad:", shown);
        Assert.Contains("Action: Jump\nKey1: J\n", shown);

        // closed in the controller view and opened again, the panel shows the keyboard, and restores it
        game.Run("joystick connect", "click Controller", "wait 0.5", "click Done", "wait 0.5", "click Controls", "wait 0.5");
        Assert.Contains("Action: Jump\nKey1: J\n", game.Show());
        game.Run("click RestoreDefault", "click Confirm", "key J");
        Assert.False(player.GetButton("Jump"));
        Assert.Contains("Action: Jump\nKey1: Space\n", game.Show());
    }

    [Fact]
    public void ThePauseMenuOpensSettingsAndBindingsThatApplyInTheRoundAtOnce() {
        using var game = lobby();
        GameMaster.gameModeConfig.gameMode = GameMode.Classic;
        GameMaster.script.LoadScene(Map.PARIS);
        game.Run("wait 4", "key Escape", "wait 0.5", "click Settings", "wait 0.5", "click Graphics", "set Quality 2");
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal("map_Paris High", Camera.main.GetComponent<PostProcessingBehaviour>().profile.name);
        game.Run("key Escape", "wait 0.5", "click Controls", "wait 0.5", "click Jump-7/Key1", "key J", "click Done", "wait 0.5", "key Escape", "wait 0.5");
        Assert.Contains("state: Driving", game.Show());
        var boost = Object.FindObjectOfType<NetworkBoost>();
        game.Run("key Space", "wait 0.1");
        Assert.Equal(0f, boost.jumpCoolDown);
        game.Run("key J", "wait 0.1");
        Assert.True(boost.jumpCoolDown > 0);
        Assert.DoesNotContain("Pad:", game.Run("joystick connect", "show"));
    }
}
