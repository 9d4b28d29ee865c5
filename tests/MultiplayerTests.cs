using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MultiplayerTests {
    static string scene => SceneManager.GetActiveScene().name;

    /// <summary>From the title into the lobby, stopping on the first frame the lobby runs.</summary>
    static void toLobby(Game game) {
        game.Run("key Space", "click Multiplayer");
        for (int i = 0; i < 60 && scene != "Lobby"; i++) Engine.Frame();
        Engine.Frame();
    }

    static NetworkGameStateNames state => MultiplayerController.script.state.current;

    /// <summary>Creates a room of that mode on that map from the lobby and waits for the queue.</summary>
    static void create(Game game, string mode, string map) {
        toLobby(game);
        game.Run("wait 0.2", "click " + mode, "click " + map, "type RoomName \"\"", "click Create");
        for (int i = 0; i < 600 && (MultiplayerController.script == null || state != NetworkGameStateNames.Queue); i++) Engine.Frame();
    }

    /// <summary>Starts the round from the queue and waits out the count-down.</summary>
    static void start(Game game) => game.Run("key Return", "wait 4.2");

    /// <summary>Drives through a lit bus stop, then on into an open drop-off.</summary>
    static void deliver(Game game) {
        var bus = NetworkPlayer.LocalPlayerInstance;
        var stop = Object.FindObjectsOfType<BusStopZone>().First(z => z.indicator.activeSelf);
        bus.transform.position = stop.transform.position - bus.transform.forward * 12;
        game.Run("key W 1");
        for (int i = 0; i < 180 && bus.bus.passengerCount == 0; i++) Engine.Frame();
        Assert.True(bus.bus.passengerCount > 0);
        var dropOff = DropOffManager.script.activeDropOffs.First();
        bus.transform.position = dropOff.transform.position - bus.transform.forward * 12;
        game.Run("wait 1");
    }

    /// <summary>
    /// Joins a room that a virtual player hosts on Suburbs and brings in the host's bus as its own
    /// client would: the bus (owned by the host), its colour and stats in the host's properties, and
    /// then its segments through the segment RPC.
    /// </summary>
    static NetworkPlayer joinHostedRoom(Game game, Vector3 hostBusAt, Quaternion facing, int hostSegments) {
        Lobby.AddRoom("Hosted", "map_Suburbs", 3, GameMode.Multiplayer, 1, 4);
        toLobby(game);
        game.Run("wait 0.2", "click Hosted");
        for (int i = 0; i < 600 && (MultiplayerController.script == null || state != NetworkGameStateNames.Queue); i++) Engine.Frame();
        var host = PhotonNetwork.PlayerList[0];
        var bus = StandIn.Photon.Instantiate(host, "NetworkPlayer", hostBusAt, facing).GetComponent<NetworkPlayer>();
        var stats = new Hashtable { ["busColor"] = new[] { 0, 200, 0, 255 }, [BusStats.PLAYER_NAME] = host.NickName, [BusStats.PLAYER_ALIVE_KEY] = 0 };
        foreach (var key in new[] { BusStats.MOST_SEGMENT_KEY, BusStats.TOTAL_SEGMENT_KEY, BusStats.TOTAL_SEGMENT_LOST_KEY, BusStats.SEGMENT_LOST_KEY, BusStats.SEGMENTS_DESTROYED_KEY, BusStats.DROP_OFF_COUNT_KEY, BusStats.POWER_UP_COUNT_KEY })
            stats[key] = 0;
        stats[BusStats.SEGMENT_KEY] = hostSegments;
        host.SetCustomProperties(stats);
        game.Run("wait 0.1");
        bus.photonView.RPC("addSegmentRPC", RpcTarget.All, host.UserId, hostSegments);
        game.Run("wait 0.5");
        return bus;
    }

    [Fact]
    public void LobbyConnectsShowsTheNameTheBusColourAndTheOpenRoomsAndBackDisconnects() {
        using var game = new Game(steamName: "Rosa");
        Lobby.AddRoom("Friends", "map_Suburbs", 5, GameMode.M_Pacifist, 2, 4);
        Lobby.AddRoom("Full", "map_Paris", 3, GameMode.Multiplayer, 2, 2);
        toLobby(game);
        Assert.Contains("Connecting: CONNECTING...", game.Show());
        var shown = game.Run("wait 0.2", "show");
        Assert.DoesNotContain("Connecting", shown);
        Assert.Contains("PlayerName: Rosa", shown);
        Assert.Contains("RoomName: Friends", shown);
        Assert.Contains("RoomInfo: Suburbs 5 mins [2/4]", shown);
        Assert.Contains("RoomMode: Pacifist", shown);
        Assert.DoesNotContain("Full", shown);

        var colour = BusFactory.script.busColor;
        Assert.Equal(colour, LobbyManager.script.desiredColor.color);
        var paint = LobbyManager.script.lobbyBus.GetComponentInChildren<MeshRenderer>().sharedMaterials[1];
        Assert.Equal(colour, paint.color);

        game.Run("click Exit");
        Assert.True(Engine.QuitRequested);
        Engine.QuitRequested = false;
        game.Run("click Back", "wait 3");
        Assert.Equal("Menu", scene);
        Assert.False(PhotonNetwork.IsConnected);
    }

    [Fact]
    public void AMultiplayerRoundStartsOnTheHostsKeyRunsTheClockAndEndsWhenTimeRunsOut() {
        MultiplayerConfig.IS_OVERRIDE_GAME_TIME = true;
        MultiplayerConfig.OVERRIDE_GAME_TIME = 7;
        try {
            using var game = new Game(steamName: "Rosa");
            create(game, "Multiplayer", "Suburbs");
            var shown = game.Show();
            Assert.Contains("scene: map_Suburbs", shown);
            Assert.Contains("state: Queue", shown);
            Assert.Contains("StartHint: Press Return to start", shown);
            Assert.Contains("Players: Players: 1/2", shown);
            Assert.NotNull(Object.FindObjectOfType<NetworkCamera>().GetComponent<MultiplayerPreStartCamera>());
            var bus = NetworkPlayer.LocalPlayerInstance;
            game.Run("key W 1", "wait 1");
            Assert.True(bus.transform.position.z > PlayerSpawnPoints.spawnPoints[0].position.z + 5);

            game.Run("key Return", "wait 1");
            Assert.Equal(NetworkGameStateNames.Start, state);
            Assert.Equal(PlayerSpawnPoints.spawnPoints[0].position, bus.transform.position);
            Assert.False(PhotonNetwork.CurrentRoom.IsOpen);
            Assert.Contains("Countdown: 3", game.Show());
            game.Run("wait 3.2");
            Assert.Equal(NetworkGameStateNames.Driving, state);
            Assert.Contains("Clock: 00:07", game.Show());
            Assert.NotEmpty((int[])PhotonNetwork.CurrentRoom.CustomProperties["activeBusStops"]);
            Assert.Equal(2, ((int[])PhotonNetwork.CurrentRoom.CustomProperties["activeDropOffs"]).Length);

            game.Run("wait 2.5");
            Assert.Contains("FinalClock: 5", game.Show());
            // two other players reach the same drop-off together: the master moves it on the first word, then the second comes
            int taken = DropOffManager.script.activeDropOffs.First().id;
            var communicator = DropOffCommunicator.script.photonView;
            communicator.RPC("propagateNextDropOff", RpcTarget.MasterClient, taken);
            game.Run("wait 0.1");
            Assert.Equal(new[] { taken }, (int[])PhotonNetwork.CurrentRoom.CustomProperties["inactiveDropOffs"]);
            var late = System.Threading.Tasks.Task.Run(() => communicator.RPC("propagateNextDropOff", RpcTarget.MasterClient, taken));
            Assert.True(late.Wait(5000), "the master answers the late word, with no other drop-off to move it to");
            game.Run("wait 7");
            Assert.Equal(NetworkGameStateNames.End, state);
            shown = game.Show();
            Assert.Contains("Result: You Win!", shown);
            Assert.Contains("Player: Rosa", shown);
            Assert.Contains("DropOffs: 0", shown);

            var flyCam = Object.FindObjectOfType<FlyCam>();
            game.Run("click Fly cam");
            Assert.True(flyCam.enabled);
            Assert.DoesNotContain("Result:", game.Show());
            Assert.Contains("FlyCamHint", game.Show());
            game.Run("key Escape");
            Assert.False(flyCam.enabled);
            game.Run("click Return to lobby", "wait 3");
            Assert.Equal("Lobby", scene);
            Assert.Null(PhotonNetwork.CurrentRoom);
        } finally {
            MultiplayerConfig.IS_OVERRIDE_GAME_TIME = false;
        }
    }

    [Fact]
    public void AFirstToRoundGrowsTheBusAtADropOffThroughItsRpcKeepsTheStatsAndEndsAtTheTargetLength() {
        using var game = new Game(steamName: "Rosa");
        create(game, "First To", "Suburbs");
        PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { ["targetLength"] = 2 });
        start(game);
        var bus = NetworkPlayer.LocalPlayerInstance;
        var stats = PhotonNetwork.LocalPlayer.CustomProperties;
        Assert.Equal(0, stats[BusStats.DROP_OFF_COUNT_KEY]);
        var hiddenClock = game.Show();
        Assert.DoesNotContain("Clock:", hiddenClock);
        deliver(game);
        Assert.Equal(2, bus.segmentManager.segmentCount);
        Assert.Equal(1, stats[BusStats.DROP_OFF_COUNT_KEY]);
        Assert.Equal(2, stats[BusStats.SEGMENT_KEY]);
        Assert.Equal(2, stats[BusStats.MOST_SEGMENT_KEY]);
        Assert.Equal(1, stats[BusStats.POWER_UP_COUNT_KEY]);
        var reserved = System.Text.RegularExpressions.Regex.Match(game.Show(), @"ReservedPowerUp: (\[(Boost|Missile|Ramp)\])").Groups[1].Value;
        Assert.NotEqual("", reserved);
        var used = game.Run("key F", "show");
        Assert.DoesNotContain("ReservedPowerUp:", used);
        Assert.Contains("ActivePowerUp: " + reserved, used);
        game.Run("wait 2");
        Assert.Equal(NetworkGameStateNames.End, state);
        var shown = game.Show();
        Assert.Contains("Result: You Win!", shown);
        Assert.Contains("Segments: 2", shown);
        Assert.Contains("DropOffs: 1", shown);
        Assert.Contains("PowerUps: 1", shown);
    }

    [Fact]
    public void SegmentsThatAMissileAndAShovelKnockOffCountAsLostAndTheEndScreenShowsTheShorterBus() {
        MultiplayerConfig.IS_OVERRIDE_GAME_TIME = true;
        MultiplayerConfig.OVERRIDE_GAME_TIME = 9;
        try {
            using var game = new Game(steamName: "Rosa");
            create(game, "Multiplayer", "Suburbs");
            start(game);
            var me = NetworkPlayer.LocalPlayerInstance;
            deliver(game);
            int grown = me.segmentManager.segmentCount;
            Assert.True(grown >= 2);
            // another player's missile takes the first segment, then its shovel the last one, as its client sends them
            me.photonView.RPC("detachSegmentAtRpc", RpcTarget.All, new[] { 0 }, me.playerId, "guest");
            me.photonView.RPC("detachSegment", RpcTarget.All, grown - 1, MultiplayerConfig.RAMP_KILL_X_SEGMENTS, me.playerId, "guest", 4f);
            var stats = PhotonNetwork.LocalPlayer.CustomProperties;
            Assert.Equal(grown - 2, stats[BusStats.SEGMENT_KEY]);
            Assert.Equal(2, stats[BusStats.TOTAL_SEGMENT_LOST_KEY]);
            for (int i = 0; i < 900 && state != NetworkGameStateNames.End; i++) Engine.Frame();
            game.Run("wait 2");
            var shown = game.Show();
            Assert.Contains("Segments: " + (grown - 2), shown);
            Assert.Contains("Total: " + grown, shown);
            Assert.Contains("Lost: 2", shown);
        } finally {
            MultiplayerConfig.IS_OVERRIDE_GAME_TIME = false;
        }
    }

    [Fact]
    public void APacifistBusThatStallsDiesSpectatesAndEndsTheRoundWithItsCause() {
        using var game = new Game(steamName: "Rosa");
        create(game, "Pacifist", "Paris");
        Assert.False(PowerUpUIManager.script.gameObject.activeSelf);
        start(game);
        game.Run("key W 12");
        for (int i = 0; i < 900 && !game.Show().Contains("KEEP MOVING"); i++) Engine.Frame();
        Assert.Contains("DeathTimer: 2.0", game.Show());
        for (int i = 0; i < 300 && state == NetworkGameStateNames.Driving; i++) Engine.Frame();
        Assert.Equal(NetworkGameStateNames.Death, state);
        Assert.Contains("Spectating: SPECTATING", game.Show());
        Engine.Frame();
        Assert.Equal(GameEndCause.STOPPED_MOVING, PhotonNetwork.LocalPlayer.CustomProperties[BusStats.PLAYER_ALIVE_KEY]);
        Assert.Equal(NetworkGameStateNames.End, state);
        game.Run("wait 2");
        Assert.Contains("Result: You Win!", game.Show());
    }

    [Fact]
    public void JoinRandomWithNoOpenRoomMakesOneAndLeaveInThePauseMenuConfirmsAndGoesBackToTheLobby() {
        using var game = new Game();
        toLobby(game);
        game.Run("wait 0.2", "click Join random", "wait 4");
        Assert.Equal("map_Paris", scene);
        Assert.Equal(GameMode.Multiplayer, GameMaster.gameModeConfig.gameMode);
        Assert.Equal(NetworkGameStateNames.Queue, state);

        var menu = game.Run("key Escape", "show");
        Assert.Contains("Resume: Resume", menu);
        // the open menu holds the steering: D doesn't turn the bus
        var bus = NetworkPlayer.LocalPlayerInstance.transform;
        var heading = bus.eulerAngles.y;
        game.Run("key D 1", "wait 1");
        Assert.Equal(heading, bus.eulerAngles.y, 0.5f);
        Assert.DoesNotContain("Restart", menu);
        Assert.Contains("TutorialText", game.Run("click How to play", "show"));
        Assert.DoesNotContain("TutorialText", game.Run("click Got it", "show"));
        Assert.Contains("ConfirmPrompt: Leave the game?", game.Run("click Leave", "show"));
        Assert.DoesNotContain("ConfirmPrompt", game.Run("click Cancel", "show"));
        game.Run("click Leave", "click Confirm", "wait 1");
        Assert.Equal("Lobby", scene);
        Assert.Null(PhotonNetwork.CurrentRoom);

        game.Run("wait 0.2");
        Lobby.AddRoom("Friends", "map_Suburbs", 5, GameMode.M_Pacifist, 2, 4);
        game.Run("wait 0.1", "click Join random", "wait 4");
        Assert.Equal("Friends", PhotonNetwork.CurrentRoom.Name);
        Assert.Equal("map_Suburbs", scene);
    }

    [Fact]
    public void AnOpenedRoomIsListedJoinsOnOneClickAsAGuestAndAFailedJoinFadesTheLoadingScreenOut() {
        using var game = new Game();
        var closing = Lobby.AddRoom("Closing", "map_Suburbs", 3, GameMode.Multiplayer, 1, 2);
        toLobby(game);
        Assert.Contains("RoomInfo: Suburbs 5 mins [2/4]", game.Run("wait 0.2", "room Friends Suburbs Pacifist 5 2/4", "show"));
        var cover = LoadingScreen.script.screen;
        closing.IsOpen = false;
        game.Run("click Closing");
        Assert.Equal(1, cover.alpha);
        game.Run("wait 1");
        Assert.Equal(0, cover.alpha);
        Assert.Equal("Lobby", scene);
        Assert.DoesNotContain("Closing", game.Show());
        // Friends moves up into the first row, and the list is one row long; a room opened now takes the second
        var rows = LobbyManager.script.roomManager.content;
        Assert.Equal(-40, rows.Find("Friends").localPosition.y);
        Assert.Equal(84, rows.sizeDelta.y);
        game.Run("room Later Suburbs Multiplayer 3 1/2");
        Assert.Equal(-120, rows.Find("Later").localPosition.y);
        Assert.Equal(168, rows.sizeDelta.y);

        // the list came twice since Friends opened: one click still joins once
        var log = new System.IO.StringWriter();
        var stderr = System.Console.Error;
        System.Console.SetError(log);
        Debug.enabled = true;
        game.Run("click Friends");
        Debug.enabled = false;
        System.Console.SetError(stderr);
        Assert.DoesNotContain("JoinRoom() failed", log.ToString());
        game.Run("wait 4");
        Assert.Equal("map_Suburbs", scene);
        Assert.Equal(GameMode.M_Pacifist, GameMaster.gameModeConfig.gameMode);
        var shown = game.Show();
        Assert.Contains("StartHint: Waiting for the host to start", shown);
        Assert.Contains("Players: Players: 3/4", shown);
        game.Run("key Return", "wait 1");
        Assert.Equal(NetworkGameStateNames.Queue, state);
    }

    [Fact]
    public void CreateMakesTheRoomWithTheChosenModeMapTimePlayersPrivacyNameAndBusColourAndRefusesATakenName() {
        using var game = new Game();
        Lobby.AddRoom("Taken", "map_Suburbs", 3, GameMode.Multiplayer, 1, 2);
        toLobby(game);
        var shown = game.Run("wait 0.2", "click First To", "show");
        Assert.Contains("Description: Pick up passengers to grow your bus. The first bus to reach the target length wins.", shown);
        Assert.Contains("TargetLength: 1000", shown);
        Assert.DoesNotContain("3 min", shown);
        Assert.Contains("TargetLength: 1100", game.Run("click +100", "show"));
        for (int i = 0; i < 12; i++) game.Run("click -100");
        Assert.Contains("TargetLength: 100", game.Show());
        shown = game.Run("click Pacifist", "show");
        Assert.Contains("Description: No power-ups", shown);
        Assert.Contains("7 min", shown);
        Assert.DoesNotContain("TargetLength", shown);

        game.Run("click Suburbs", "click 7 min", "click 3 players", "type RoomName Taken", "click Create", "wait 1");
        Assert.Equal("Lobby", scene);
        Assert.Null(PhotonNetwork.CurrentRoom);
        game.Run("click Color", "set Red 0", "set Green 1", "set Blue 1");
        game.Run("click Private", "type RoomName Bus Party", "click Create", "wait 4");
        var room = PhotonNetwork.CurrentRoom;
        Assert.Equal("Bus Party", room.Name);
        Assert.Equal(3, room.MaxPlayers);
        Assert.False(room.IsVisible);
        Assert.Equal("map_Suburbs", room.CustomProperties["scene"]);
        Assert.Equal(420, room.CustomProperties["gameTimeSec"]);
        Assert.Equal(GameMode.M_Pacifist, room.CustomProperties["gameMode"]);
        Assert.Equal(100, room.CustomProperties["targetLength"]);
        Assert.Equal("map_Suburbs", scene);
        Assert.Equal(GameMode.M_Pacifist, GameMaster.gameModeConfig.gameMode);
        Assert.Equal(NetworkGameStateNames.Queue, state);
        Assert.Contains("RoomName: Room BUS PARTY", game.Show());
        Assert.Equal(new Color(0, 1, 1), NetworkPlayer.LocalPlayerInstance.bus.busColor);
    }

    [Fact]
    public void PowerUpsShowReservedAndStartOnTheKeyMissileAndRampDetachAnotherBusSegmentsBoostIsInfinite() {
        using var game = new Game();
        var host = joinHostedRoom(game, new Vector3(30, 0, -100), Quaternion.identity, 3);
        NetworkSegment[] hostSegments() => Object.FindObjectsOfType<NetworkSegment>().Where(s => s.manager == host.segmentManager && !s.detached).ToArray();
        Assert.Equal(3, hostSegments().Length);
        var me = NetworkPlayer.LocalPlayerInstance;
        var reserved = PowerUpUIManager.script.resevedPowerUp.GetComponent<UnityEngine.UI.Image>();
        Assert.False(reserved.enabled);

        // the launcher opens, the next press fires; the blast detaches the other bus's segments
        me.powerUpManager.earnPowerUp((int)PowerUpNames.Missile);
        Assert.True(reserved.enabled);
        Assert.Equal("Missile", reserved.sprite.name);
        var launcher = (PowerUpMissileLauncher)me.powerUpManager.getPowerUp(PowerUpNames.Missile);
        game.Run("key F", "wait 0.7");
        Assert.False(reserved.enabled);
        Assert.True(launcher.isActive);
        game.Run("key F");
        Assert.NotNull(Object.FindObjectOfType<PowerUpMissile>());
        Assert.False(launcher.isActive);
        game.Run("wait 1");
        Assert.Empty(hostSegments());

        // boost: infinite for 10 s
        me.powerUpManager.earnPowerUp((int)PowerUpNames.Boost);
        Assert.Equal("Boost", reserved.sprite.name);
        var boost = me.GetComponent<NetworkBoost>();
        game.Run("key F", "wait 4");
        Assert.True(boost.isInfiniteBoost);

        // meanwhile the host's bus comes back, grows and crosses the street ahead, its segments trailing
        host.transform.position = new Vector3(-15, 0, -30);
        host.transform.rotation = Quaternion.Euler(0, 90, 0);
        host.photonView.RPC("addSegmentRPC", RpcTarget.All, host.playerId, 2);
        var body = host.GetComponent<Rigidbody>();
        for (int i = 0; i < 165; i++) { body.velocity = host.transform.forward * 20; Engine.Frame(); }
        body.velocity = Vector3.zero;
        game.Run("wait 3.5");
        Assert.False(boost.isInfiniteBoost);

        // the shovel: the segment it hits comes off and flies, and the shovel closes
        me.powerUpManager.earnPowerUp((int)PowerUpNames.Ramp);
        game.Run("key F", "wait 0.5");
        var ramp = (PowerUpRamp)me.powerUpManager.getPowerUp(PowerUpNames.Ramp);
        Assert.Equal("ShovelOpen", Animations.StateName(ramp.anim));
        var segments = hostSegments();
        for (int i = 0; i < 600 && hostSegments().Length == 2; i++) Engine.Frame();
        Assert.Empty(hostSegments());
        Engine.Frame();
        Assert.Contains(segments, s => s.GetComponent<Rigidbody>().velocity.y > 50);
        Assert.Equal("ShovelClose", Animations.StateName(ramp.anim));
    }

    [Fact]
    public void AnotherBusThatLosesTwoSegmentsApartClosesEachGapWithoutOverrunningTheSegmentAhead() {
        using var game = new Game();
        var host = joinHostedRoom(game, new Vector3(100, 0, -250), Quaternion.identity, 5);
        var body = host.GetComponent<Rigidbody>();
        for (int i = 0; i < 360; i++) { body.velocity = host.transform.forward * 20; Engine.Frame(); }
        body.velocity = Vector3.zero;
        game.Run("wait 0.5");
        var manager = host.segmentManager;
        var segments = Enumerable.Range(0, 5).Select(manager.getTrainAtIndex).ToArray();
        Assert.InRange(Vector3.Distance(segments[0].transform.position, segments[2].transform.position), 19, 21);

        // segments 1 and 3 go: 2 closes up behind 0, 4 behind 2
        host.photonView.RPC("detachSegmentAtRpc", RpcTarget.All, new[] { 1, 3 }, host.playerId, "guest");
        int checkedFrames = 0;
        for (int i = 0; i < 600 && manager.segmentCount == 5; i++) {
            Engine.Frame();
            if (manager.lerpOffset > 11 && manager.lerpOffset < 20) {
                Assert.InRange(Vector3.Distance(segments[0].transform.position, segments[2].transform.position), 9, 11);
                checkedFrames++;
            }
        }
        Assert.NotEqual(0, checkedFrames);
        Assert.Equal(3, manager.segmentCount);
        game.Run("wait 0.5");
        Assert.InRange(Vector3.Distance(segments[0].transform.position, segments[2].transform.position), 9, 11);
        Assert.InRange(Vector3.Distance(segments[2].transform.position, segments[4].transform.position), 9, 11);
    }

    [Fact]
    public void AGuestsRoundStartsOnTheHostsSignalAndTheEndScreenListsBothPlayersWithTheLongerBusWinning() {
        MultiplayerConfig.IS_OVERRIDE_GAME_TIME = true;
        MultiplayerConfig.OVERRIDE_GAME_TIME = 2;
        try {
            using var game = new Game(steamName: "Rosa");
            var host = joinHostedRoom(game, new Vector3(-30, 0, -150), Quaternion.identity, 0);
            game.Run("key Return", "wait 0.5");
            Assert.Equal(NetworkGameStateNames.Queue, state);
            host.photonView.RPC("receiveTriggerStart", RpcTarget.All);
            game.Run("wait 1");
            Assert.Equal(NetworkGameStateNames.Start, state);
            host.photonView.RPC("addSegmentRPC", RpcTarget.All, host.playerId, 3);
            PhotonNetwork.PlayerList[0].SetCustomProperties(new Hashtable { [BusStats.SEGMENT_KEY] = 3, [BusStats.MOST_SEGMENT_KEY] = 3, [BusStats.DROP_OFF_COUNT_KEY] = 1 });
            game.Run("wait 7");
            Assert.Equal(NetworkGameStateNames.End, state);
            var shown = game.Show();
            Assert.Contains("Result: You Lose", shown);
            Assert.Contains("Player: Guest 1", shown);
            Assert.Contains("Player: Rosa", shown);
            Assert.Contains("Segments: 3", shown);
        } finally {
            MultiplayerConfig.IS_OVERRIDE_GAME_TIME = false;
        }
    }

    [Fact]
    public void AHostWhoseEarlierRoundEndedInAStallBringsItsBusIntoTheQueueWithoutAnError() {
        using var game = new Game();
        Lobby.AddRoom("Hosted", "map_Suburbs", 3, GameMode.Multiplayer, 1, 4);
        toLobby(game);
        game.Run("wait 0.2", "click Hosted");
        for (int i = 0; i < 600 && (MultiplayerController.script == null || state != NetworkGameStateNames.Queue); i++) Engine.Frame();
        var host = PhotonNetwork.PlayerList[0];
        host.SetCustomProperties(new Hashtable { [BusStats.PLAYER_ALIVE_KEY] = GameEndCause.STOPPED_MOVING });
        game.Run("wait 0.1");

        var log = new System.IO.StringWriter();
        var stderr = System.Console.Error;
        System.Console.SetError(log);
        Debug.enabled = true;
        var bus = StandIn.Photon.Instantiate(host, "NetworkPlayer", new Vector3(-30, 0, -150), Quaternion.identity).GetComponent<NetworkPlayer>();
        game.Run("wait 0.5");
        Debug.enabled = false;
        System.Console.SetError(stderr);
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.Same(bus, MultiplayerController.script.state.players[host]);
        Assert.Equal(NetworkGameStateNames.Queue, state);
    }

    [Fact]
    public void ALongerBusThatStallsLosesTheRoundToAShorterBusStillDriving() {
        using var game = new Game(steamName: "Rosa");
        var host = joinHostedRoom(game, new Vector3(-30, 0, -150), Quaternion.identity, 0);
        host.photonView.RPC("receiveTriggerStart", RpcTarget.All);
        for (int i = 0; i < 600 && state != NetworkGameStateNames.Driving; i++) Engine.Frame();
        PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { ["activeDropOffs"] = new[] { 0 }, ["inactiveDropOffs"] = new int[0] });
        deliver(game);
        var me = NetworkPlayer.LocalPlayerInstance;
        Assert.True(me.segmentManager.segmentCount >= 2);
        host.photonView.RPC("addSegmentRPC", RpcTarget.All, host.playerId, 1);
        PhotonNetwork.PlayerList[0].SetCustomProperties(new Hashtable { [BusStats.SEGMENT_KEY] = 1, [BusStats.MOST_SEGMENT_KEY] = 1 });

        // the local bus runs into the north wall and stalls there
        me.transform.position = new Vector3(0, 0, 280);
        for (int i = 0; i < 900 && state != NetworkGameStateNames.End; i++) Engine.Frame();
        Assert.Equal(GameEndCause.STOPPED_MOVING, PhotonNetwork.LocalPlayer.CustomProperties[BusStats.PLAYER_ALIVE_KEY]);
        game.Run("wait 2");
        var shown = game.Show();
        Assert.Contains("Result: You Lose", shown);
        Assert.Contains("Segments: " + me.segmentManager.segmentCount, shown);
    }

    [Fact]
    public void AnotherPlayerWhoLeavesMidRoundIsMarkedLeftAndTheLocalPlayerDrivesOn() {
        using var game = new Game(steamName: "Rosa");
        var host = joinHostedRoom(game, new Vector3(-30, 0, -150), Quaternion.identity, 0);
        host.photonView.RPC("receiveTriggerStart", RpcTarget.All);
        for (int i = 0; i < 600 && state != NetworkGameStateNames.Driving; i++) Engine.Frame();
        var leaving = PhotonNetwork.PlayerList[0];
        StandIn.Photon.Leave(leaving);
        game.Run("wait 0.5");
        Assert.Equal(GameEndCause.PLAYER_LEFT, leaving.CustomProperties[BusStats.PLAYER_ALIVE_KEY]);
        Assert.Equal(0, PhotonNetwork.LocalPlayer.CustomProperties[BusStats.PLAYER_ALIVE_KEY]);
        Assert.Equal(NetworkGameStateNames.Driving, state);
    }
}
