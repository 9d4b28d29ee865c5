// The multiplayer lobby scene: the connection panel, the player's name and bus with its colour
// picker, the room list with Join random, the mode tabs (Rooms, Multiplayer, Pacifist, First To), the
// create-room options (map, game time or target length, player count, private, name) and the side
// buttons; and the start's `room` command, which opens a room that another player made.
using System;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using I2.Loc;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;

public static class Lobby {
    static readonly GameMode[] modes = { GameMode.Multiplayer, GameMode.M_Pacifist, GameMode.M_First_To };

    public static void Build() {
        var canvas = Make.Ui("Canvas", null).transform;
        var lobby = canvas.gameObject.AddComponent<LobbyManager>();
        var progress = Make.Panel("Connecting", canvas);
        Make.Text("Connecting", progress.transform, "CONNECTING...");
        Boot.set(lobby, "progress", progress);
        lobby.playerName = Make.Text("PlayerName", canvas);
        lobby.desiredColor = Make.ColorPicker(canvas, true, lobby.onChangeColor);
        lobby.exitToDesktop = Make.Button("Exit", canvas);
        lobby.settings = Make.Button("Settings", canvas);
        lobby.backToMainMenu = Make.Button("Back", canvas);
        lobby.controlsButton = Make.Button("Controls", canvas);
        lobby.sourceDynamicMat = new Material(Shader.Find("Standard")) { name = "BusPaint" };
        lobby.lobbyBus = bus();

        // the room list: Join random first, then one button per room (LobbyRoomManager counts from child 1)
        var view = Make.Go("LobbyView", canvas).AddComponent<M_LobbyViewController>();
        view.roomList = Make.Panel("RoomList", canvas);
        var rooms = view.roomList.gameObject.AddComponent<LobbyRoomManager>();
        rooms.content = (RectTransform)Make.Ui("RoomButtons", view.roomList.transform).transform;
        Make.Button("Join random", rooms.content, lobby.joinRandomRoom);
        rooms.roomPrefab = roomPrefab();
        lobby.roomManager = rooms;

        // the tabs: the first shows the room list, the others choose a mode and show the room options
        view.gameModeOptions = group("Modes", canvas, new[] { ("Rooms", 0, "") }.Concat(
            modes.Select(m => (GameModeHumanText.labelMap[m], 0, GameModeHumanText.labelMap[m]))));
        lobby.buttonOnRightGoToRoomList = view.gameModeOptions.buttons.Select(b => b.GetComponent<Button>()).ToArray();
        view.mapOptions = Make.Panel("Maps", canvas, 0);
        view.mapOptionGroup = group("MapOptions", view.mapOptions.transform,
            Assets.Maps.prefabs.Where(m => m.isMultiplayerEnabled).Select(m => (m.displayName, (int)m.name, "")));
        view.scenePrefabConfigs = Assets.Maps;
        view.backgroundGraphic = Make.Ui("Background", canvas).AddComponent<Image>();
        var description = Make.Panel("ModeDescription", canvas, 0);
        Boot.set(view, "gameModeDescription", description);
        view.gameModeDescriptTextArea = Make.Text("Description", description.transform).gameObject.AddComponent<Localize>();
        view.gameModeDescriptions = Make.Asset<GameModeDescriptions>("GameModeDescriptions");
        view.gameModeDescriptions.multiplayer = "game_mode_description_multiplayer";
        view.gameModeDescriptions.pacifist = "game_mode_description_pacifist";
        view.gameModeDescriptions.first_to = "game_mode_description_first_to";

        view.roomOptions = Make.Panel("RoomOptions", canvas, 0);
        var create = view.roomOptions.gameObject.AddComponent<M_CreateRoomConfigOptions>();
        create.lobbyManager = lobby;
        view.gameTimeGo = Make.Ui("GameTime", view.roomOptions.transform);
        create.gameTime = new[] { 3, 5, 7 }.Select(m => option(m + " min", view.gameTimeGo.transform, m * 60)).ToArray();
        view.targetLengthGo = Make.Ui("Target", view.roomOptions.transform);
        create.subtractTargetLengthButton = Make.Button("-100", view.targetLengthGo.transform);
        create.targetLengthText = Make.Text("TargetLength", view.targetLengthGo.transform);
        create.addTargetLengthButton = Make.Button("+100", view.targetLengthGo.transform);
        var players = Make.Ui("PlayerCount", view.roomOptions.transform);
        create.playerCount = new[] { 2, 3, 4 }.Select(n => option(n + " players", players.transform, n)).ToArray();
        Make.Button("Private", view.roomOptions.transform, create.togglePrivate);
        create.isPrivateCheck = Make.Text("PrivateCheck", view.roomOptions.transform, "PRIVATE").gameObject;
        create.isPrivateCheck.SetActive(false);
        create.roomName = Make.Ui("RoomName", view.roomOptions.transform).AddComponent<InputField>();
        create.createButton = Make.Button("Create", view.roomOptions.transform);

        Make.Fill(lobby);
        SettingsPanels.Add(canvas);
        Boot.EventSystem(view.gameModeOptions.buttons[0].gameObject);
    }

    /// <summary>
    /// The `room` command: opens a room that another player made, as Photon's cloud lists it:
    /// `room <name> <map> <mode> <minutes> <players>/<max>`, e.g. `room Friends Suburbs Pacifist 5 2/4`.
    /// </summary>
    public static void OpenRoom(string args, TextWriter output) {
        var a = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var counts = a.Length == 5 ? a[4].Split('/') : new string[0];
        bool same(string x, string y) => string.Equals(x.Replace(" ", ""), y, StringComparison.OrdinalIgnoreCase);
        var scene = Assets.Maps.prefabs.Where(m => counts.Length == 2 && m.isMultiplayerEnabled && same(m.displayName, a[1])).Select(m => m.sceneName).FirstOrDefault();
        var mode = scene != null ? modes.Cast<GameMode?>().FirstOrDefault(m => same(GameModeHumanText.labelMap[m.Value], a[2])) : null;
        if (mode == null || !int.TryParse(a[3], out int minutes) || !int.TryParse(counts[0], out int players) || !byte.TryParse(counts[1], out byte max)) {
            output.WriteLine("usage: room <name> <map> <mode> <minutes> <players>/<max>, e.g. room Friends Suburbs Pacifist 5 2/4 (maps: " +
                string.Join(", ", Assets.Maps.prefabs.Where(m => m.isMultiplayerEnabled).Select(m => m.displayName)) + "; modes: Multiplayer, Pacifist, FirstTo)");
            return;
        }
        try {
            AddRoom(a[0], scene, minutes, mode.Value, players, max);
        } catch (ArgumentException e) { output.WriteLine(e.Message); return; }
        StandIn.Engine.Run(0.1f); // the lobby hears of it on the next frame
    }

    /// <summary>A room of virtual players, with the properties that LobbyManager gives a room it creates.</summary>
    public static Room AddRoom(string name, string scene, int minutes, GameMode mode, int players, byte max) =>
        StandIn.Photon.AddRoom(name, new RoomOptions {
            MaxPlayers = max, PublishUserId = true, CleanupCacheOnLeave = false,
            CustomRoomProperties = new Hashtable { ["scene"] = scene, ["gameTimeSec"] = minutes * 60, ["gameMode"] = mode, ["targetLength"] = 300, [MultiplayerController.GAME_OVER_KEY] = true },
            CustomRoomPropertiesForLobby = new[] { "scene", "gameTimeSec", "gameMode" },
        }, players);

    /// <summary>The bus on its spinning platform, painted in the player's colour.</summary>
    static NetworkSegment bus() {
        var platform = Make.Go("Platform");
        var platformBody = platform.AddComponent<Rigidbody>();
        platformBody.isKinematic = true;
        var bus = Make.Go("LobbyBus", null, new Vector3(0, 1, 0));
        var body = Make.Go("Body", bus.transform);
        body.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "Windows" }, new Material(Shader.Find("Standard")) { name = "Paint" } };
        body.AddComponent<DynamicColor>().materialIndices = new[] { 1 };
        var juice = platform.AddComponent<LobbyJuice>();
        juice.platform = platform.transform;
        juice.busRB = bus.AddComponent<Rigidbody>();
        return bus.AddComponent<NetworkSegment>();
    }

    /// <summary>A listed room: a button named after the room showing its name, map, minutes, players and mode.</summary>
    static GameObject roomPrefab() {
        var room = Make.Ui("Room", StandIn.Engine.Assets);
        ((RectTransform)room.transform).sizeDelta = new Vector2(600, 80);
        room.AddComponent<Button>();
        var ui = room.AddComponent<LobbyRoomUI>();
        ui.label = Make.Text("RoomName", room.transform);
        ui.capacity = Make.Text("RoomInfo", room.transform);
        ui.gameMode = Make.Text("RoomMode", room.transform);
        ui.image = Make.Ui("MapImage", room.transform).AddComponent<Image>();
        return room;
    }

    /// <summary>A column of option buttons (a highlight moves to the one chosen).</summary>
    static M_RoomOptionGroup group(string name, Transform parent, System.Collections.Generic.IEnumerable<(string label, int number, string text)> options) {
        var g = Make.Ui(name, parent).AddComponent<M_RoomOptionGroup>();
        g.bgHighlight = (RectTransform)Make.Ui("Highlight", g.transform).transform;
        int i = 0;
        g.buttons = options.Select(o => {
            var b = Make.Button(o.label, g.transform);
            ((RectTransform)b.transform).anchoredPosition = new Vector2(0, -60 * i++);
            var preset = b.gameObject.AddComponent<RoomOptionPresetButton>();
            preset.numberValue = o.number;
            preset.stringValue = o.text;
            return b.gameObject.AddComponent<M_RoomOptionButton>();
        }).ToArray();
        return g;
    }

    /// <summary>A room option (game time, player count) with its value and outline.</summary>
    static OutlineButton option(string name, Transform parent, int value) {
        var b = Make.Button(name, parent);
        b.gameObject.AddComponent<RoomOptionPresetButton>().numberValue = value;
        var o = b.gameObject.AddComponent<OutlineButton>();
        o.button = b;
        o.label = b.GetComponentInChildren<Text>();
        o.outline = Make.Ui("Outline", b.transform).AddComponent<Image>();
        o.background = Make.Ui("Background", b.transform).AddComponent<Image>();
        return o;
    }
}
