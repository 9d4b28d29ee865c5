// The single-player HUD prefabs: the round's HUD (HUDHandler and all it drives: bus count, seats,
// boost, drop-off name, keep-moving count-down, mini-map, map title, game-over panel with its
// leaderboard, pause menu with its confirm, tutorial and controls panels, the settings panels, the
// fly-cam HUD and the score snackbar) and the TimeRace clock.
using I2.Loc;
using StandIn;
using TMPro;
using UI.Common;
using UI.FlyCamUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Rounds {
    static GameObject hud() {
        var root = Make.Ui("HUD", Engine.Assets);
        var t = root.transform;
        var handler = root.AddComponent<HUDHandler>();
        var anims = root.AddComponent<HUDAnimations>();

        // the driving HUD, which Toggle HUD hides
        var canvas = Make.Panel("HUDCanvas", t);
        var c = canvas.transform;
        Boot.set(handler, "hudCanvas", canvas);
        var count = Make.Panel("BusCountPanel", c).gameObject.AddComponent<BusCountUI>();
        count.group = count.GetComponent<CanvasGroup>();
        Make.Label("BusCountLabel", count.transform, "hud_bus_count");
        Boot.set(count, "busCount", Make.Tmp("BusCount", count.transform, "0"));
        Boot.set(count, "busCountIcon", Make.Tmp("BusIcon", count.transform, ""));
        handler.busCount = count;

        var seats = Make.Ui("SeatIndicator", c).AddComponent<BusSeatIndicator>();
        seats.fill = Make.Ui("SeatFill", seats.transform).AddComponent<Image>();
        seats.fullBusSign = Make.Label("Full", seats.transform, "hud_bus_full").gameObject;
        seats.fullBusSign.SetActive(false);
        Boot.set(seats, "passengerCount", Make.Tmp("Seats", seats.transform, "0"));
        Boot.set(seats, "passengerIcon", Make.Tmp("SeatIcon", seats.transform, ""));
        handler.busSeats = seats;

        var boost = Make.Panel("BoostMeter", c).gameObject.AddComponent<BoostMeter>();
        boost.group = boost.GetComponent<CanvasGroup>();
        boost.bg = Make.Ui("BoostBackground", boost.transform).AddComponent<Image>();
        boost.boostMeter = Make.Ui("BoostFill", boost.transform).AddComponent<Image>();
        boost.label = Make.Text("Boost", boost.transform);
        boost.jumpTimer = Make.Text("Jump", boost.transform);
        handler.boostMeter = boost;

        var dropOff = Make.Panel("DropOffHUD", c).gameObject.AddComponent<DropOffHUD>();
        dropOff.cGroup = dropOff.GetComponent<CanvasGroup>();
        dropOff.wipe = Make.Ui("Wipe", dropOff.transform).AddComponent<Image>();
        var dropOffName = Make.Text("DropOff", dropOff.transform);
        Boot.set(dropOff, "dropOffName", dropOffName);
        Boot.set(dropOff, "dropOffLabel", dropOffName.gameObject.AddComponent<Localize>());
        dropOff.speedMultiplier = 1200;
        handler.dropOffHUD = dropOff;

        var keepMoving = Make.Hidden("KeepMovingPanel", c).gameObject.AddComponent<KeepMovingPanel>();
        keepMoving.panel = keepMoving.GetComponent<CanvasGroup>();
        Make.Label("KeepMovingLabel", keepMoving.transform, "hud_keep_moving");
        keepMoving.endTimerValue = Make.Text("KeepMoving", keepMoving.transform);
        handler.keepMovingPanel = keepMoving;
        miniMap(c);

        // the map's name as the round starts, and the fade from black
        var title = Make.Hidden("MapTitle", t).gameObject.AddComponent<TitleAnim>();
        title.group = title.GetComponent<CanvasGroup>();
        title.mapName = Make.Text("MapName", title.transform).gameObject.AddComponent<Localize>();
        anims.mapNameAnim = title;
        anims.fadeBg = Make.Hidden("FadeIn", t);

        var backdrop = Make.Ui("Backdrop", t);
        backdrop.SetActive(false);
        Boot.set(handler, "translucentBg", backdrop);
        handler.gameOverMenu = gameOver(t);
        handler.menu = pauseMenu(t);
        handler.flyCamHud = flyCamHud(t);

        var snack = Make.Hidden("Snackbar", t);
        var snackbar = snack.gameObject.AddComponent<SlideSnackbarUI>();
        Boot.set(snackbar, "group", snack);
        Boot.set(snackbar, "panel", (RectTransform)snack.transform);
        Boot.set(snackbar, "message", Make.Text("SnackbarMessage", snack.transform));
        Boot.set(snackbar, "hiddenPosition", new Vector2(0, -200));
        Boot.set(snackbar, "shownPosition", new Vector2(0, 40));
        Boot.set(handler, "autoSaveUI", snackbar);

        // the controls help that ControllerUIEvents finds, and the focus targets it moves between
        var help = Make.Hidden("ControlsHelp", t).gameObject.AddComponent<ControlUI>();
        Make.Label("ControlsHelpText", help.transform, "hud_controls_help");
        help.returnButton = button("Return", help.transform, null, "hud_back");
        var focus = root.AddComponent<ControllerUIEvents>();
        var menu = handler.menu.options;
        focus.resume = menu.resumeGame;
        focus.quickRestart = menu.restart;
        focus.controlUI = help.returnButton;
        focus.playAgain = focus.gameover = focus.sendScore = handler.gameOverMenu.nav.playAgain;
        focus.leaderboard = handler.gameOverMenu.nav.leaderboard;
        handler.gameOverMenu.leaderboardUI.backButton.onClick.AddListener(focus.setSelectedLeaderboard);
        SettingsPanels.Add(t);
        return root;
    }

    static void miniMap(Transform parent) {
        var map = Make.Ui("MiniMap", parent).AddComponent<MiniMap>();
        map.lineRendererPrefab = Make.Prefab("MiniMapLine").AddComponent<LineRenderer>();
        map.lineRendererPrefab.material = new Material(Shader.Find("Standard"));
        var camera = Make.Prefab("MiniMapCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<MiniMapCamera>().height = 200;
        map.miniMapCameraPrefab = camera;
        map.playerImagePrefab = Make.Ui("PlayerMarker", Engine.Assets).AddComponent<Image>();
        var tracker = Make.Ui("POITracker", map.transform).AddComponent<POITracker>();
        tracker.container = (RectTransform)tracker.transform;
        tracker.arrowPrefab = Make.Ui("POIArrow", Engine.Assets);
        tracker.arrowPrefab.AddComponent<Image>();
        tracker.configs = Make.Asset<PoiConfigs>("POIConfigs");
        tracker.configs.configs = new[] {
            new PoiConfig { name = PoiName.LOCAL_PLAYER, color = Color.white, isDynamicColor = true, alwaysShow = true, dimensions = new Vector2(20, 20) },
            new PoiConfig { name = PoiName.PLAYER, color = Color.white, isDynamicColor = true, alwaysShow = true, dimensions = new Vector2(16, 16) },
            new PoiConfig { name = PoiName.DROP_OFF, color = Color.blue, alwaysShow = true, dimensions = new Vector2(24, 24) },
        };
    }

    static GameOverUi gameOver(Transform parent) {
        var group = Make.Hidden("GameOver", parent);
        var g = group.transform;
        var over = group.gameObject.AddComponent<GameOverUi>();
        over.group = group;
        Make.Label("GameOverTitle", g, "hud_game_over");
        over.newScoreLabel = Make.Label("NewBest", g, "hud_new_best").gameObject;
        over.newScoreLabel.SetActive(false);
        Make.Label("LengthLabel", g, "hud_length");
        over.endGrowth = Make.Text("Length", g);
        Make.Label("ScoreLabel", g, "hud_score");
        over.endScore = Make.Text("Score", g);
        Make.Label("PlayTimeLabel", g, "hud_play_time");
        over.playTimeValue = Make.Text("PlayTime", g);
        Make.Label("BestLengthLabel", g, "hud_best_length");
        over.bestBusLength = Make.Text("BestLength", g);
        var nav = over.nav = group.gameObject.AddComponent<GameOverMenuNav>();
        nav.playAgain = button("PlayAgain", g, null, "hud_play_again");
        nav.flyCam = button("FlyCam", g, null, "hud_fly_cam");
        nav.leaderboard = button("Leaderboard", g, null, "hud_leaderboard");
        nav.mainMenu = button("MainMenu", g, null, "hud_main_menu");

        var board = Make.Hidden("LeaderboardPanel", parent);
        var ui = over.leaderboardUI = board.gameObject.AddComponent<InGameLeaderboardUI>();
        ui.group = board;
        Make.Label("LeaderboardTitle", board.transform, "hud_leaderboard");
        ui.loading = Make.Label("LeaderboardLoading", board.transform, "hud_loading").gameObject;
        ui.recordContainer = Make.Ui("Records", board.transform).transform;
        ui.backButton = button("Back", board.transform, null, "hud_back");
        var record = Make.Ui("Record", Engine.Assets).AddComponent<LeaderboardRecord>();
        record.time = Make.Text("RecordTime", record.transform);
        record.name = Make.Text("RecordName", record.transform);
        record.length = Make.Text("RecordLength", record.transform);
        ui.recordPrefab = record;
        return over;
    }

    static MultiplayerMenuUI pauseMenu(Transform parent) {
        var menu = Make.Ui("PauseMenu", parent).AddComponent<MultiplayerMenuUI>();
        var group = Make.Hidden("PauseOptions", menu.transform);
        var g = group.transform;
        var options = menu.options = group.gameObject.AddComponent<MultiplayerMenuOptions>();
        options.group = group;
        menu.menuTitle = Make.Text("PauseTitle", g).gameObject.AddComponent<Localize>();
        options.resumeGame = options.firstSelected = options.prevSelected = button("Resume", g, null, "hud_resume");
        options.restart = button("Restart", g, null, "hud_restart");
        options.flyCam = button("FlyCam", g, null, "hud_fly_cam");
        options.settings = button("Settings", g, null, "hud_settings");
        options.controls = button("Controls", g, null, "hud_controls");
        options.howToPlay = button("HowToPlay", g, menu.turnOnTutorial, "hud_how_to_play");
        options.leaveGame = button("Leave", g, options.toggleConfirmLeave, "hud_leave");
        options.playerNames = Make.Ui("PlayerNames", g).AddComponent<MultiplayerMenuPlayerNames>();
        options.playerNames.gameObject.SetActive(false);
        var name = Make.Ui("PlayerName", Engine.Assets).AddComponent<MenuPlayerName>();
        name.playerName = Make.Text("PlayerName", name.transform);
        options.playerNames.prefab = name.gameObject;

        var confirmGroup = Make.Hidden("ConfirmLeave", menu.transform);
        var confirm = menu.confirmLeave = options.confirmLeave = confirmGroup.gameObject.AddComponent<ConfirmLeave>();
        confirm.group = confirmGroup;
        Boot.set(confirm, "prompt", Make.Label("LeavePrompt", confirm.transform, "hud_leave_prompt"));
        confirm.returnToLobby = button("Confirm", confirm.transform, null, "hud_yes");
        confirm.firstSelected = button("Cancel", confirm.transform, options.closeConfirmLeave, "hud_no");

        menu.tutorial = Make.Hidden("Tutorial", menu.transform);
        Make.Label("TutorialText", menu.tutorial.transform, "hud_tutorial");
        menu.tutorialFirstSelected = button("GotIt", menu.tutorial.transform, menu.turnOffTutorial, "hud_back");
        return menu;
    }

    static FlyCamHUD flyCamHud(Transform parent) {
        var group = Make.Hidden("FlyCamHUD", parent);
        var fly = group.gameObject.AddComponent<FlyCamHUD>();
        Boot.set(fly, "group", group);
        Make.Label("FlyCamHint", group.transform, "hud_fly_cam_hint");
        var shot = group.gameObject.AddComponent<Screenshot>();
        shot.panel = group;
        shot.screenshotBorder = Make.Panel("ScreenshotBorder", parent, 0);
        button("Screenshot", group.transform, shot.save, "hud_screenshot");
        return fly;
    }

    static GameObject timeRaceHud() {
        var root = Make.Ui("TimeRaceHUD", Engine.Assets);
        var hud = root.AddComponent<TimeRaceHUD>();
        var ui = hud.timeRaceUI = Make.Ui("TimeRace", root.transform).AddComponent<TimeRaceUI>();
        Make.Label("ClockLabel", ui.transform, "hud_time_left");
        ui.time = Make.Text("Clock", ui.transform, "30.0");
        ui.timerWarn = ui.gameObject.AddComponent<FlickerWarn>();
        ui.timerWarn.textToFlicker = ui.time;
        ui.timerWarn.warnColor = Color.red;
        ui.gameObject.SetActive(false);
        return root;
    }

    // ---- small UI helpers ----

    /// <summary>A button with a localized label that sounds on hover and select as the game's buttons do.</summary>
    static Button button(string name, Transform parent, UnityAction onClick, string term) {
        var b = Make.Button(name, parent, onClick, null, term);
        b.gameObject.AddComponent<UIHoverSound>();
        b.gameObject.AddComponent<UISelectSound>();
        return b;
    }

}
