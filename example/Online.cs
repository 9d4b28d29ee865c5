// The multiplayer round's prefabs: the in-game UI (MultiplayerHUD with its panels, the pause menu,
// the end screen, the mini map and the power-up HUD), the MultiplayerController, the three online
// game modes' state sets, the networked player (a bus with its power-ups) that Photon instantiates
// by name, and the multiplayer objects of a map's scene (the keepers of the shared bus stops and
// drop-offs; the map places the spawn points).
using System.Linq;
using I2.Loc;
using Photon.Pun;
using TMPro;
using UI.FlyCamUI;
using UnityEngine;
using UnityEngine.UI;

public static class Online {
    public static GameObject Ui, Controller, Player;

    /// <summary>Builds the multiplayer prefabs and registers the networked ones with Photon.</summary>
    public static void BuildAssets() {
        Controller = Make.Prefab("MultiplayerController");
        var controller = Controller.AddComponent<MultiplayerController>();
        controller.scenePrefabConfigs = Assets.Maps;
        controller.prefabs = Make.Asset<MultiplayerPrefabs>("MultiplayerPrefabs");
        Assets.GameModes.multiplayer = mode("Multiplayer Mode", typeof(MultiplayerPreStart), typeof(MultiplayerStart));
        Assets.GameModes.m_pacifist = mode("Pacifist Mode", typeof(M_PacifistPreStart), typeof(MultiplayerStart));
        Assets.GameModes.m_firstTo = mode("First To Mode", typeof(MultiplayerPreStart), typeof(M_FirstToStart));
        Ui = ui();
        Player = networkPlayer();
        StandIn.Photon.RegisterPrefab("NetworkPlayer", Player);
    }

    /// <summary>Adds a game map's multiplayer objects to its scene (the map itself places the spawn points); Rounds.BuildMap calls it.</summary>
    public static void AddToMap(MapNames.Map map) {
        var stops = Make.Go("BusStopCommunicator");
        stops.AddComponent<PhotonView>();
        stops.AddComponent<BusStopCommunicator>();
        var dropOffs = Make.Go("DropOffCommunicator");
        dropOffs.AddComponent<PhotonView>();
        dropOffs.AddComponent<DropOffCommunicator>();
    }

    // ---- the networked player ----

    /// <summary>The transit bus with its networking: view, player, stats, name tag, GPS arrow and the three power-ups.</summary>
    static GameObject networkPlayer() {
        var go = Rounds.BusHead(Make.Prefab("NetworkPlayer"), BusNames.BusName.TRANSIT);
        var t = go.transform;
        go.AddComponent<PhotonView>();
        go.AddComponent<PhotonRigidbodyView>();
        var player = go.AddComponent<NetworkPlayer>();
        go.AddComponent<PlayerCommunicator>();
        go.GetComponent<Bus>().arrow = Object.Instantiate(Rounds.Arrow, t).GetComponent<GPSArrow>();
        var tag = Make.Go("NameTag", t, new Vector3(0, 6, 4)).AddComponent<MultiplayerNameDisplay>();
        tag.display = Make.Text("OpponentName", tag.transform);
        tag.player = player;

        var manager = go.AddComponent<PowerUpManager>();
        manager.powerUpGo = Make.Go("PowerUps", t);
        var p = manager.powerUpGo.transform;
        var boost = Make.Go("Boost", p).AddComponent<PowerUpBoost>();
        boost.powerUpName = PowerUpNames.Boost;
        boost.boost = go.GetComponent<NetworkBoost>();
        boost.noise = Make.Sound("BoostNoise", boost.transform);

        // the launcher opens (Open, then Idle, which pauses it) and closes (Close)
        var launcher = Make.Go("MissileLauncher", p, new Vector3(0, 4, 5));
        var anim = launcher.AddComponent<Animator>();
        StandIn.Animations.SetDefaultState(anim, "Closed");
        StandIn.Animations.AddBoolTransition(anim, "Activate", true, "Open");
        StandIn.Animations.AddExitTransition(anim, "Open", 0.5f, "Idle");
        StandIn.Animations.AddEvent(anim, "Idle", 0, nameof(PowerUpMissileLauncher.onPauseAnimationEvent));
        StandIn.Animations.AddBoolTransition(anim, "Activate", false, "Close");
        StandIn.Animations.AddEvent(anim, "Close", 0.5f, nameof(PowerUpMissileLauncher.onCloseLauncherEnd));
        var missile = launcher.AddComponent<PowerUpMissileLauncher>();
        missile.powerUpName = PowerUpNames.Missile;
        missile.myManager = go.GetComponent<SegmentManager>();
        missile.firePoint = Make.Go("FirePoint", launcher.transform, new Vector3(0, 1, 5)).transform;
        missile.firePoint.gameObject.SetActive(false);
        // it aims level at the middle of what is ahead
        missile.raycastPoint = Make.Go("RaycastPoint", launcher.transform, new Vector3(0, -2, 5)).transform;
        missile.servo = Make.Sound("Servo", launcher.transform);
        missile.servoClip = Make.Clip("Servo");
        missile.misslePrefab = missilePrefab();
        missile.explosionPrefab = Make.Prefab("Explosion");
        missile.explosionPrefab.AddComponent<ParticleSystem>();

        // the shovel: its blade pushes out in front of the bus while equipped
        var shovel = Make.Go("Shovel", p);
        var ramp = shovel.AddComponent<PowerUpRamp>();
        ramp.powerUpName = PowerUpNames.Ramp;
        ramp.anim = shovel.AddComponent<Animator>();
        StandIn.Animations.SetDefaultState(ramp.anim, "Retracted");
        StandIn.Animations.AddBoolTransition(ramp.anim, "Equip", true, "ShovelOpen");
        StandIn.Animations.AddBoolTransition(ramp.anim, "Equip", false, "ShovelClose");
        StandIn.Animations.AddEvent(ramp.anim, "ShovelClose", 0.5f, nameof(PowerUpRamp._OnRetractShovelEnd));
        var blade = Make.Go("ShovelBlade", shovel.transform);
        ramp.ramp = blade.AddComponent<BoxCollider>();
        ramp.ramp.center = new Vector3(0, 1, 10);
        ramp.ramp.size = new Vector3(4, 2, 2);
        manager.collideGo = blade;
        blade.SetActive(false);
        StandIn.Animations.AddActivation(ramp.anim, "ShovelOpen", blade, true);
        StandIn.Animations.AddActivation(ramp.anim, "ShovelClose", blade, false);
        ramp.drive = go.GetComponent<NetworkDrive>();
        ramp.shovelSource = Make.Sound("ShovelSound", shovel.transform);
        ramp.shovelHit = Make.Sound("ShovelHit", shovel.transform);
        return go;
    }

    static GameObject missilePrefab() {
        var go = Make.Prefab("Missile");
        var body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.mass = 10;
        var capsule = go.AddComponent<CapsuleCollider>();
        capsule.radius = 0.3f;
        capsule.height = 2;
        var m = go.AddComponent<PowerUpMissile>();
        m.flight = go.AddComponent<ParticleSystem>();
        m.mesh = Make.Go("MissileMesh", go.transform).AddComponent<MeshRenderer>();
        m.audioObject = Make.Go("MissileAudio", go.transform);
        m.launchSource = m.audioObject.AddComponent<AudioSource>();
        m.launchClip = Make.Clip("Launch");
        return go;
    }

    /// <summary>A game mode: the handler and its six states (the pre-start and start differ by mode).</summary>
    static GameObject mode(string name, System.Type preStart, System.Type start) {
        var go = Make.Prefab(name);
        var handler = go.AddComponent<M_GameModeHandler>();
        handler.preStart = (NetworkGameState)go.AddComponent(preStart);
        handler.queue = go.AddComponent<MultiplayerQueue>();
        handler.start = (NetworkGameState)go.AddComponent(start);
        handler.drive = go.AddComponent<MultiplayerDrive>();
        handler.death = go.AddComponent<MultiplayerDeath>();
        handler.end = go.AddComponent<MultiplayerEnd>();
        return go;
    }

    // ---- the in-game UI ----

    static GameObject ui() {
        var root = Make.Ui("MultiplayerUI", StandIn.Engine.Assets);
        var t = root.transform;
        var hud = root.AddComponent<MultiplayerHUD>();

        // the driving HUD
        hud.hudCanvas = Make.Panel("Hud", t);
        var h = hud.hudCanvas.transform;
        hud.gameClockUI = clock("Clock", h);
        hud.finalClockUI = clock("FinalClock", h);
        hud.preGameClockUI = Make.Ui("PreGameClock", h).AddComponent<MultiplayerPreGameClockUI>();
        hud.preGameClockUI.getReady = Make.Text("GetReady", hud.preGameClockUI.transform, "GET READY");
        hud.preGameClockUI.preGameClock = Make.Text("Countdown", hud.preGameClockUI.transform);
        hud.boostMeter = Make.Ui("BoostMeter", h).AddComponent<BoostMeter>();
        hud.boostMeter.label = Make.Text("Boost", hud.boostMeter.transform);
        hud.boostMeter.jumpTimer = Make.Text("Jump", hud.boostMeter.transform);
        Make.Fill(hud.boostMeter);
        hud.busSeats = Make.Ui("BusSeats", h).AddComponent<BusSeatIndicator>();
        Boot.set(hud.busSeats, "passengerCount", Make.Tmp("Seats", hud.busSeats.transform));
        Boot.set(hud.busSeats, "passengerIcon", Make.Tmp("SeatsIcon", hud.busSeats.transform));
        hud.busSeats.fullBusSign = Make.Text("BusFull", hud.busSeats.transform, "BUS FULL").gameObject;
        hud.busSeats.fullBusSign.SetActive(false);
        Make.Fill(hud.busSeats);
        hud.dropOffHUD = Make.Ui("DropOffHud", h).AddComponent<DropOffHUD>();
        Boot.set(hud.dropOffHUD, "dropOffLabel", Make.Text("DropOff", hud.dropOffHUD.transform).gameObject.AddComponent<Localize>());
        Boot.set(hud.dropOffHUD, "dropOffName", Make.Text("DropOffName", hud.dropOffHUD.transform));
        Make.Fill(hud.dropOffHUD);
        var keepMoving = Make.Ui("KeepMoving", h).AddComponent<KeepMovingPanel>();
        keepMoving.panel = keepMoving.gameObject.AddComponent<CanvasGroup>();
        Make.Text("KeepMoving", keepMoving.transform, "KEEP MOVING!");
        keepMoving.endTimerValue = Make.Text("DeathTimer", keepMoving.transform);
        Boot.set(hud, "_keepMovingPanel", keepMoving);
        hud.deathTimers = Make.Ui("OpponentTimers", h).AddComponent<MultiplayerDeathTimers>();
        hud.deathTimers.deathTimerPrefab = deathTimer();
        hud.reticuleUI = Make.Ui("Reticule", h).AddComponent<ReticuleUI>();
        hud.reticuleUI.gameObject.AddComponent<Image>();
        powerUps(h, hud.reticuleUI);
        miniMap(h);

        // before the start: the room's name, players and who starts
        hud.roomInfoUI = Make.Ui("RoomInfo", t).AddComponent<RoomInfoUI>();
        var info = hud.roomInfoUI.transform;
        info.gameObject.AddComponent<CanvasGroup>();
        Boot.set(hud.roomInfoUI, "roomName", localized("RoomName", info, "m_in_game_room_name").gameObject.AddComponent<LocalizationParamsManager>());
        Boot.set(hud.roomInfoUI, "playerCount", localized("Players", info, "m_in_game_player_count").gameObject.AddComponent<LocalizationParamsManager>());
        var start = localized("StartHint", info, "");
        Boot.set(hud.roomInfoUI, "pressToStartText", start);
        Boot.set(hud.roomInfoUI, "pressToStartTextParam", start.gameObject.AddComponent<LocalizationParamsManager>());
        hud.roomInfoUI.button = Make.Button("RoomInfoButton", info);
        hud.roomInfoUI.button.gameObject.SetActive(false);

        hud.spectateCanvas = Make.Panel("Spectate", t, 0);
        Make.Text("Spectating", hud.spectateCanvas.transform, "SPECTATING");
        Make.Text("SpectateHint", hud.spectateCanvas.transform, "E / Q: NEXT / PREVIOUS PLAYER");
        hud.objective = Make.Ui("Objective", t).AddComponent<InGameObjectiveUI>();
        hud.objective.group = hud.objective.gameObject.AddComponent<CanvasGroup>();
        Boot.set(hud.objective, "detail", localized("Objective", hud.objective.transform, ""));
        var translucent = Make.Ui("TranslucentBg", t);
        translucent.SetActive(false);
        Boot.set(hud, "translucentBg", translucent);

        hud.confirmLeave = confirmLeave(t);
        hud.menuUI = menu(t, hud);
        hud.menuOptions = hud.menuUI.options;
        hud.endScreen = endScreen(t);
        Boot.set(hud, "_flyCamHud", flyCamHud(t));
        SettingsPanels.Add(t);
        return root;
    }

    static MultiplayerGameClockUI clock(string name, Transform parent) {
        var c = Make.Ui(name + "UI", parent).AddComponent<MultiplayerGameClockUI>();
        c.text = Make.Text(name, c.transform);
        c.text.gameObject.SetActive(false);
        return c;
    }

    static Localize localized(string name, Transform parent, string term) {
        var l = Make.Text(name, parent).gameObject.AddComponent<Localize>();
        l.Term = term;
        return l;
    }

    /// <summary>An opponent's death timer and length (a prefab the HUD copies per player).</summary>
    static GameObject deathTimer() {
        var go = Make.Ui("OpponentTimer", StandIn.Engine.Assets);
        ((RectTransform)go.transform).sizeDelta = new Vector2(200, 60);
        var ui = go.AddComponent<DeathTimerUI>();
        ui.group = go.AddComponent<CanvasGroup>();
        ui.opponentTimer = Make.Text("OpponentTimer", go.transform);
        ui.lengthUI = Make.Ui("OpponentLength", go.transform).AddComponent<BusLengthUI>();
        ui.lengthUI.length = Make.Text("OpponentLength", ui.lengthUI.transform);
        Make.Fill(ui);
        return go;
    }

    /// <summary>The reserved and the running power-up, with a sprite per power-up.</summary>
    static void powerUps(Transform parent, ReticuleUI reticule) {
        var m = Make.Ui("PowerUps", parent).AddComponent<PowerUpUIManager>();
        m.reticuleUI = reticule;
        m.activePowerUp = Make.Ui("ActivePowerUp", m.transform).AddComponent<PowerUpUI>();
        m.activePowerUp.gameObject.AddComponent<Image>();
        m.resevedPowerUp = Make.Ui("ReservedPowerUp", m.transform).AddComponent<PowerUpUI>();
        m.resevedPowerUp.gameObject.AddComponent<Image>();
        m.sprites = new[] { PowerUpNames.Boost, PowerUpNames.Missile, PowerUpNames.Ramp }
            .Select(n => new PowerUpUIManager.PowerUpImage { name = n, sprite = StandIn.Blank.Sprite(n.ToString()) }).ToArray();
    }

    static void miniMap(Transform parent) {
        var map = Make.Ui("MiniMap", parent).AddComponent<MiniMap>();
        var line = Make.Prefab("MiniMapLine");
        map.lineRendererPrefab = line.AddComponent<LineRenderer>();
        map.lineRendererPrefab.material = new Material(Shader.Find("Standard"));
        map.miniMapCameraPrefab = Make.Prefab("MiniMapCamera");
        map.miniMapCameraPrefab.AddComponent<Camera>();
        map.miniMapCameraPrefab.AddComponent<MiniMapCamera>().height = 300;
        map.playerImagePrefab = Make.Ui("MiniMapPlayer", StandIn.Engine.Assets).AddComponent<Image>();
        var tracker = Make.Ui("POITracker", map.transform).AddComponent<POITracker>();
        tracker.container = (RectTransform)tracker.transform;
        tracker.arrowPrefab = Make.Ui("POIArrow", StandIn.Engine.Assets);
        tracker.arrowPrefab.AddComponent<Image>();
        tracker.configs = Make.Asset<PoiConfigs>("POIConfigs");
        tracker.configs.configs = new[] {
            new PoiConfig { name = PoiName.LOCAL_PLAYER, sprite = StandIn.Blank.Sprite("LocalPlayer"), alwaysShow = true, isDynamicColor = true, dimensions = new Vector2(20, 20) },
            new PoiConfig { name = PoiName.PLAYER, sprite = StandIn.Blank.Sprite("Player"), alwaysShow = false, isDynamicColor = true, dimensions = new Vector2(20, 20) },
            new PoiConfig { name = PoiName.DROP_OFF, sprite = StandIn.Blank.Sprite("DropOff"), alwaysShow = true, color = Color.blue, dimensions = new Vector2(30, 30) },
        };
    }

    /// <summary>"Leave the game?" with Cancel and Confirm (back to the lobby).</summary>
    static ConfirmLeave confirmLeave(Transform parent) {
        var c = Make.Ui("ConfirmLeave", parent).AddComponent<ConfirmLeave>();
        c.group = c.gameObject.AddComponent<CanvasGroup>();
        c.group.alpha = 0;
        Boot.set(c, "prompt", Make.Text("ConfirmPrompt", c.transform, "Leave the game?"));
        c.firstSelected = Make.Button("Cancel", c.transform);
        c.returnToLobby = Make.Button("Confirm", c.transform);
        return c;
    }

    /// <summary>The pause menu (Resume, Settings, How to play, Controls, Leave; Fly cam and Restart hidden online), the players' names and the tutorial.</summary>
    static MultiplayerMenuUI menu(Transform parent, MultiplayerHUD hud) {
        var ui = Make.Ui("PauseMenu", parent).AddComponent<MultiplayerMenuUI>();
        ui.confirmLeave = hud.confirmLeave;
        var o = Make.Ui("MenuOptions", ui.transform).AddComponent<MultiplayerMenuOptions>();
        ui.options = o;
        ui.menuTitle = localized("MenuTitle", o.transform, "");
        o.group = o.gameObject.AddComponent<CanvasGroup>();
        o.group.alpha = 0;
        o.confirmLeave = hud.confirmLeave;
        o.resumeGame = Make.Button("Resume", o.transform, ui.closeAll);
        o.firstSelected = o.resumeGame;
        o.settings = Make.Button("Settings", o.transform);
        o.howToPlay = Make.Button("How to play", o.transform, ui.turnOnTutorial);
        o.controls = Make.Button("Controls", o.transform);
        o.leaveGame = Make.Button("Leave", o.transform, hud.leaveGame);
        o.flyCam = Make.Button("Fly cam", o.transform);
        o.restart = Make.Button("Restart", o.transform);
        o.playerNames = Make.Ui("PlayerNames", o.transform).AddComponent<MultiplayerMenuPlayerNames>();
        o.playerNames.prefab = Make.Ui("PlayerName", StandIn.Engine.Assets);
        ((RectTransform)o.playerNames.prefab.transform).sizeDelta = new Vector2(300, 40);
        o.playerNames.prefab.AddComponent<MenuPlayerName>().playerName = Make.Text("PlayerName", o.playerNames.prefab.transform);
        hud.confirmLeave.firstSelected.onClick.AddListener(o.closeConfirmLeave);

        ui.tutorial = Make.Panel("Tutorial", ui.transform, 0);
        Make.Text("TutorialText", ui.tutorial.transform, "Pick up passengers at the bus stops and drop them off to grow your bus. Keep moving: a bus that stops for two seconds is out.");
        ui.tutorialFirstSelected = Make.Button("Got it", ui.tutorial.transform, ui.turnOffTutorial);
        return ui;
    }

    /// <summary>The end screen: win or lose, a results row per player, Fly cam and Return to lobby.</summary>
    static MultiplayerEndScreen endScreen(Transform parent) {
        var e = Make.Ui("EndScreen", parent).AddComponent<MultiplayerEndScreen>();
        e.group = e.gameObject.AddComponent<CanvasGroup>();
        Boot.set(e, "announcement", localized("Result", e.transform, ""));
        e.enterFlyCam = Make.Button("Fly cam", e.transform);
        e.returnToLobby = Make.Button("Return to lobby", e.transform);
        e.resultUI = Make.Ui("Results", e.transform).AddComponent<MultiplayerEndResultUI>();
        e.resultUI.content = Make.Ui("ResultRows", e.resultUI.transform).transform;
        var row = Make.Ui("ResultRow", e.resultUI.transform);
        ((RectTransform)row.transform).sizeDelta = new Vector2(900, 50);
        var r = row.AddComponent<MultiplayerEndResultRow>();
        Text cell(string name) => Make.Text(name, row.transform);
        r.playerName = cell("Player");
        r.segmentCount = cell("Segments");
        r.mostSegmentCount = cell("Most");
        r.totalSegmentCount = cell("Total");
        r.totalSegmentLost = cell("Lost");
        r.totalSegmentDestroyed = cell("Destroyed");
        r.dropOffCount = cell("DropOffs");
        r.totalPowerUpCount = cell("PowerUps");
        row.SetActive(false);
        e.resultUI.rowPrefab = row;
        return e;
    }

    /// <summary>The fly-cam overlay: its hints and the screenshot button.</summary>
    static FlyCamHUD flyCamHud(Transform parent) {
        var f = Make.Ui("FlyCamHud", parent).AddComponent<FlyCamHUD>();
        var group = f.gameObject.AddComponent<CanvasGroup>();
        group.alpha = 0;
        Boot.set(f, "group", group);
        Make.Text("FlyCamHint", f.transform, "FLY CAM: ARROWS TO MOVE, ESC TO RETURN");
        var shot = f.gameObject.AddComponent<Screenshot>();
        shot.panel = group;
        shot.screenshotBorder = Make.Panel("ScreenshotBorder", f.transform, 0);
        Make.Button("Screenshot", f.transform, shot.save);
        return f;
    }
}
