using System.Linq;
using MapNames;
using StandIn;
using UnityEngine;
using Xunit;
using static GameStateNames.GameStateName;

/// <summary>Single-player rounds: Classic, TimeRace, Endless, Aerial, pause, restart, fly cam, camera and HUD keys, Paris Night.</summary>
public class RoundTests {
    /// <summary>Starts a round as the menu's Confirm does: the mode in GameMaster's config, then the map's scene; the bus drives off at once.</summary>
    internal static Game Round(Map map = Map.PARIS, GameMode mode = GameMode.Classic, Game game = null) {
        game ??= new Game();
        game.Run("key Space");
        GameMaster.gameModeConfig.gameMode = mode;
        GameMaster.script.LoadScene(map);
        game.Run("wait 3");
        return game;
    }

    /// <summary>Full speed ahead into the wall at the end of Paris: the bus stalls there and dies.</summary>
    internal static void Crash(Game game) => game.Run("key W 8", "wait 11");

    internal static BusComponents Bus => GameStateHandler.script.playerBus;
    internal static GameStateNames.GameStateName State => GameStateHandler.script.currentState;
    static float speed => Bus.rb.velocity.magnitude;
    static bool shows(Game game, string name) => Widgets.VisibleTexts().Any(t => t.name == name);
    static string text(string name) => Widgets.VisibleTexts().First(t => t.name == name).text;

    [Fact]
    public void ClassicOnParis_BoardsAtTheStop_GrowsAtTheDropOff_AndDiesStalledAtTheWall() {
        using var game = new Game();
        game.Run("key Space", "click Singleplayer", "wait 3", "click PARIS", "click Confirm", "wait 3");
        var screen = game.Show();
        Assert.Contains("state: Driving", screen);
        Assert.Contains("Seats: 0", screen);
        Assert.Contains("MapName: PARIS", screen);
        var bus = Bus;
        Assert.Equal(BusFactory.script.busColor, bus.bus.busColor);
        Assert.InRange(bus.transform.position.x, -0.5f, 0.5f);

        game.Run("wait 10");
        Assert.Contains("Seats: 8", game.Show());
        Assert.True(GameStateHandler.followCam.transform.position.z < bus.transform.position.z - 10, "the camera settled behind the bus");
        var target = Object.FindObjectOfType<DropOff>();
        Assert.True(Vector3.Dot(bus.bus.arrow.transform.forward, (target.transform.position - bus.bus.arrow.transform.position).normalized) > 0.95f, "the arrow points at the drop-off");
        game.Run("wait 10");
        screen = game.Show();
        Assert.Contains("BusCount: 2", screen);
        Assert.Contains("Seats: 0", screen);
        Assert.NotNull(Object.FindObjectOfType<DropOff>()); // the next drop-off opened after Paris's delay
        Assert.InRange(speed, 9, 12);

        game.Run("wait 5");
        Assert.Equal("KEEP MOVING!", text("KeepMovingLabel"));
        Assert.InRange(float.Parse(text("KeepMoving"), System.Globalization.CultureInfo.InvariantCulture), 0.1f, 2f);
        game.Run("wait 4");
        screen = game.Show();
        Assert.Equal(End, State);
        Assert.Contains("Length: 2", screen);
        Assert.Contains("BestLength: 2", screen);
        Assert.Contains("PlayTime: 00:2", screen);
        Assert.Contains("NICE TRY! GROW PAST 100 TO SUBMIT", screen);
        Assert.Equal(0.2f, Time.timeScale, 3);
        Assert.True(Bus.rb.isKinematic, "the dead bus is frozen once time has slowed");
        Assert.NotEmpty(Object.FindObjectsOfType<Passenger>());
        int score = ScoreHandler.script.getScore();
        Assert.Contains("Score: " + score, screen);
        Assert.Equal(score, CareerProgress.Career.CareerData.credits);
        Assert.Equal(1, CareerProgress.Career.CareerData.playCount);
        Assert.Equal(2, CareerProgress.Career.LeaderboardData.LocalScores[Map.PARIS].Single().length);
    }

    [Fact]
    public void TheBusDrivesWithTheActionKeys_AndNeverBelowItsMinimumSpeed() {
        using var game = Round(Map.SUBURBS);
        game.Run("key S 2", "wait 2");
        Assert.InRange(speed, 9, 11);
        game.Run("key W 2", "wait 2");
        Assert.InRange(speed, 40, 46);
        float yaw = Bus.transform.eulerAngles.y;
        game.Run("key D 1", "wait 1");
        Assert.InRange(Mathf.DeltaAngle(yaw, Bus.transform.eulerAngles.y), 30, 90);
        game.Run("key LeftControl 1");
        Assert.True(Bus.drive.state.tokyoDrift);
        game.Run("wait 1");
        Assert.False(Bus.drive.state.tokyoDrift);
        game.Run("key Space", "wait 0.5");
        Assert.True(Bus.transform.position.y > 3, "jumped");
        Assert.InRange(Bus.boost.jumpCoolDown, 34, 35);
        float height = Bus.transform.position.y;
        game.Run("key LeftShift 0.5", "wait 0.5");
        Assert.InRange(Bus.boost.boostFuelCurrent, 70, 80);
        Assert.True(Bus.transform.position.y > height, "the boost lifts the bus");
    }

    [Fact]
    public void BoardingIsCappedByTheSeats_AndRefuelsHalfTheBoost() {
        using var game = Round();
        Bus.boost.refuelBoost(-0.8f);
        while (Bus.transform.position.z < 88) game.Run("wait 0.1");   // through the first of Paris's stops, short of the second
        Assert.InRange(Bus.boost.boostFuelCurrent, 20 + 50, 20 + 50 + 4 * 6);
        game.Run("wait 3");
        var zone = Object.FindObjectOfType<BusStopZone>();
        Assert.InRange(zone.passengerCount, BusStopZone.MIN_PASSENGER_COUNT, BusStopZone.MAX_PASSENGER_COUNT);
        Assert.Equal(8, Bus.bus.passengerCount);
        Assert.True(shows(game, "Full"), "the full-bus sign");

        // the stops' object holds a bench and a sign by each stop too: a new round still refuels at the stops
        var stops = BusStopManager.script.transform;
        for (int i = stops.childCount; i > 0; i--) { Make.Go("Bench", stops); Make.Go("Sign", stops); }
        game.Run("key R", "wait 3");
        Bus.boost.refuelBoost(-0.8f);
        for (int i = 0; i < 100 && Bus.transform.position.z < 88; i++) game.Run("wait 0.1");
        Assert.InRange(Bus.boost.boostFuelCurrent, 20 + 50, 20 + 50 + 4 * 6);
    }

    [Fact]
    public void AStalledBusGetsTwoSecondsToMove_AJumpSavesIt_StillStalledItDies() {
        using var game = Round();
        game.Run("key W 8", "wait 7.2");
        Assert.Equal(Driving, State);
        Assert.True(speed < 0.5f, "stalled at the wall");
        Assert.True(shows(game, "KeepMoving"));
        game.Run("key Space", "wait 0.5");
        Assert.False(shows(game, "KeepMoving"), "the jump moved it two metres");
        Assert.Equal(Driving, State);
        game.Run("wait 4");
        Assert.Equal(Driving, State);
        game.Run("wait 6");
        Assert.Equal(End, State);
    }

    [Fact]
    public void TimeRace_TheClockCountsDownFromThirty_AndADropOffAddsTenPlusAFifthPerPassenger() {
        using var game = Round(Map.PARIS, GameMode.TimeRace);
        float clock() => float.Parse(text("Clock"), System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(clock(), 26.5f, 28f);
        game.Run("wait 11");
        float before = clock();
        Assert.InRange(before, 15.5f, 17f);
        game.Run("wait 5");
        Assert.Contains("BusCount: 2", game.Show());
        Assert.Equal(before - 5 + 10 + 0.2f * 8, clock(), 0);
    }

    [Fact]
    public void TimeRace_UnderTenSecondsTheClockFlickers_AndAtZeroTheBusDies() {
        using var game = Round(Map.SUBURBS, GameMode.TimeRace);
        game.Run("key D 40", "wait 20");   // circles in the open, far from any stop
        var clock = Object.FindObjectOfType<TimeRaceUI>().time;
        var colours = Enumerable.Range(0, 30).Select(_ => { game.Run("wait 0.05"); return clock.color; }).Distinct().ToList();
        Assert.Contains(Color.red, colours);
        Assert.Equal(2, colours.Count);
        Assert.Equal(Driving, State);
        game.Run("wait 7");
        Assert.Equal(End, State);
        Assert.False(shows(game, "Clock"), "the clock hides at the end");
        Assert.Contains("GameOverTitle: GAME OVER", game.Show());
    }

    [Fact]
    public void Endless_TheBoostNeverRunsOut_AndTheBusGrowsASegmentASecond() {
        using var game = Round(Map.ENDLESS, GameMode.Endless);
        Assert.Equal("∞", text("Jump"));
        int grown = Bus.segmentManager.segmentCount;
        game.Run("key LeftShift 1", "wait 2");
        Assert.InRange(Bus.boost.boostFuelCurrent, 100, 100.1f);
        Assert.Equal(grown + 2, Bus.segmentManager.segmentCount);
        Assert.Contains("BusCount: " + (grown + 2), game.Show());
        Assert.Equal(Driving, State);
    }

    [Fact]
    public void Aerial_TheWaterRisesWithTheDropOffs_ADropOffDrainsIt_AndTheFilterShowsUnderwater() {
        using var game = Round(Map.CAVE, GameMode.Aerial);
        var water = Object.FindObjectOfType<CaveWater>().transform;
        var dropOff = Object.FindObjectOfType<DropOff>().transform;
        var filter = GameStateHandler.followCam.GetComponent<CheckUnderwater>().filter;
        Assert.InRange(water.position.y, 1, 1.5f);
        Assert.Equal(water.position.y, dropOff.position.y);
        Assert.False(filter.activeSelf);
        game.Run("wait 4", "key C", "wait 1.5");
        Assert.True(water.position.y > GameStateHandler.followCam.transform.position.y);
        Assert.True(filter.activeSelf, "the first-person camera is under the water");
        game.Run("wait 5");
        Assert.Contains("BusCount: 2", game.Show());
        Assert.InRange(water.position.y, 0, 1);
        Assert.Equal(water.position.y, dropOff.position.y);
        Assert.False(filter.activeSelf);
        Assert.InRange(ScoreHandler.gameStats.playTime, 13, 13.5f); // the time driven, counted once
    }

    [Fact]
    public void PauseMenu_FreezesTheBus_ResumeRestartFlyCamSettingsAndLeave() {
        using var game = Round();
        game.Run("key Escape", "key Escape");
        Assert.Equal(Driving, State);
        game.Run("key Escape");
        Assert.Equal(Pause, State);
        Assert.True(Bus.rb.isKinematic);
        Assert.Equal(CameraState.CINEMATIC, GameStateHandler.followCam.state.currentState);
        game.Run("click Resume");
        Assert.Equal(Driving, State);
        Assert.False(Bus.rb.isKinematic);
        Assert.False(shows(game, "Resume"));
        game.Run("wait 2", "key Escape", "click Restart", "wait 1");
        Assert.Equal(Driving, State);
        Assert.True(Bus.transform.position.z < 20, "a new bus at the start");
        game.Run("key Escape", "click FlyCam");
        Assert.Equal(GameStateNames.GameStateName.FlyCam, State);
        var still = GameStateHandler.followCam.transform.position;
        game.Run("wait 2");
        Assert.Equal(still, GameStateHandler.followCam.transform.position); // the new round's start animation stopped
        game.Run("key Escape");
        Assert.Equal(Pause, State);
        game.Run("click Settings", "wait 1");
        Assert.Equal(1f, SettingsUI.Script.canvasGroup.alpha);
        game.Run("key Escape", "wait 1");
        Assert.Equal(0f, SettingsUI.Script.canvasGroup.alpha);
        Assert.Equal(Pause, State);
        game.Run("click Leave");
        Assert.Contains("LeavePrompt: Leave the round?", game.Show());
        game.Run("click Cancel");
        Assert.False(shows(game, "LeavePrompt"));
        game.Run("click Leave", "click Confirm", "wait 3");
        Assert.StartsWith("scene: Menu", game.Show());
    }

    [Fact]
    public void RestartKey_StartsANewRoundWhileDrivingAndAfterTheEnd_ParisNightRestartsOnParis() {
        using var game = Round();
        var first = Bus.bus;
        game.Run("wait 4", "key C", "wait 1", "key R", "wait 1");
        Assert.Equal(Driving, State);
        Assert.True(first == null, "the old bus is gone");
        Assert.True(GameStateHandler.followCam != null, "the first-person camera got off the old bus");
        Assert.True(Bus.transform.position.z < 20);
        Crash(game);
        Assert.Equal(End, State);
        game.Run("key R", "wait 1");
        Assert.Equal(Driving, State);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("BusCount: 0", game.Show());

        GameMaster.script.LoadScene(Map.PARIS_NIGHT);
        game.Run("wait 3");
        Assert.StartsWith("scene: map_ParisNight", game.Show());
        Crash(game);
        Assert.Equal(End, State);
        game.Run("key R", "wait 3");
        Assert.StartsWith("scene: map_Paris", game.Show());
        Assert.Equal(Driving, State);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FlyCam_FromThePauseMenuAndTheGameOver_FreezesTheBus_FliesWithItsKeys_AndReturns() {
        using var game = Round();
        game.Run("key Escape", "click FlyCam");
        Assert.Equal(GameStateNames.GameStateName.FlyCam, State);
        Assert.True(shows(game, "FlyCamHint"));
        Assert.False(shows(game, "Resume"));
        Assert.True(Bus.rb.isKinematic);
        var camera = GameStateHandler.followCam.transform;
        var from = camera.position;
        game.Run("wait 2");
        Assert.Equal(from, camera.position); // the start animation stopped
        var forward = camera.forward;
        game.Run("key UpArrow 1", "wait 0.5");
        Assert.True(Vector3.Dot(camera.position - from, forward) > 10, "flew forward");
        game.Run("key Escape");
        Assert.Equal(Pause, State);
        Assert.False(shows(game, "FlyCamHint"));
        game.Run("click Resume");
        Crash(game);
        game.Run("click FlyCam");
        Assert.Equal(GameStateNames.GameStateName.FlyCam, State);
        Assert.False(shows(game, "GameOverTitle"));
        game.Run("key Escape");
        Assert.Equal(End, State);
        Assert.True(shows(game, "GameOverTitle"));
    }

    [Fact]
    public void CameraToggle_HudToggle_AndTheHorn() {
        using var game = Round();
        game.Run("wait 4", "key C", "wait 1");
        Assert.Equal(CameraState.FIRST_PERSON, GameStateHandler.followCam.state.currentState);
        Assert.True(Vector3.Distance(GameStateHandler.followCam.transform.position, Bus.transform.Find("FirstPerson").position) < 1.5f);
        game.Run("key C", "wait 1");
        Assert.Equal(CameraState.THIRD_PERSON, GameStateHandler.followCam.state.currentState);
        game.Run("key H");
        Assert.False(shows(game, "BusCount"));
        Assert.False(Bus.bus.arrow.gameObject.activeSelf);
        game.Run("wait 0.1", "key H");
        Assert.True(shows(game, "BusCount"));
        Assert.True(Bus.bus.arrow.gameObject.activeSelf);
        var horn = Bus.bus.sounds;
        game.Run("key LeftAlt 0.5");
        Assert.True(horn.honkSource.isPlaying || Sounds.LastPlayed(horn.honkSpecialSource) != null);
    }

    [Fact]
    public void DrivingIntoTheNightGateOnParis_LoadsParisNight_AndUnlocksItsAchievement() {
        using var game = Round();
        game.Run("key A 3", "wait 5");
        Assert.StartsWith("scene: map_ParisNight", game.Show());
        Assert.Contains("UNLOCK_PARIS_NIGHT", Steam.Achievements);
        Assert.Equal(Driving, State);
    }

    /// <summary>The README's long round: laps of Paris's square at full speed, a tap of D every 0.6 s.</summary>
    [Fact]
    public void EachLapOfParisSquareFillsTheSeatsAtTheStops_SixGrowTheBusPast150_WithoutTapsItStallsAtTheNorthWall() {
        using var game = new Game();
        game.Run("key Space", "click Singleplayer", "wait 3", "click Paris", "click Confirm", "wait 3", "key W 1000", "wait 2.9");
        var lap = Enumerable.Repeat(new[] { "key D 0.1", "wait 0.6" }, 67).SelectMany(tap => tap).ToArray();
        var lengths = Enumerable.Range(0, 6).Select(_ => { game.Run(lap); return Bus.segmentManager.segmentCount; }).ToArray();
        Assert.Equal(new[] { 2, 10, 39 }, lengths.Take(3));   // each lap's stops fill the seats: 8, then 24, then 88 (3 passengers a segment)

        game.Run("wait 8");
        Assert.Equal(End, State);
        Assert.InRange(Bus.transform.position.z, 285, 300);
        Assert.InRange(Bus.segmentManager.segmentCount, 151, 230);
        Assert.Contains("Length: " + Bus.segmentManager.segmentCount, game.Show());
        Assert.Contains("GET_150", Steam.Achievements);
    }
}
