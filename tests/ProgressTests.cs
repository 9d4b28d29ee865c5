using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CareerProgress;
using MapNames;
using StandIn;
using UnityEngine;
using Xunit;
using static RoundTests;

/// <summary>Progress: the career and the local scores, achievements, screenshots and score submission.</summary>
public class ProgressTests {
    static string folder() => Path.Combine(Path.GetTempPath(), "busgame-test-" + Guid.NewGuid().ToString("N"));

    [Fact]
    public void CareerAndMapScores_AreSavedEachRound_LoadedAtTheNextStart_AndADamagedScoreFileIsReset() {
        string save = folder();
        int score;
        using (var game = Round(game: new Game(save, steamName: "Ada"))) {
            Assert.Contains("FIRST_LAUNCH", Steam.Achievements);
            Assert.Equal("Ada", Career.CareerData.name);
            Crash(game);
            score = ScoreHandler.script.getScore();
            Assert.Contains("FIRST_GAME", Steam.Achievements);
        }
        var career = JsonUtility.FromJson<CareerData>(File.ReadAllText(Path.Combine(save, "career.save")));
        Assert.Equal(("Ada", score, 1), (career.name, career.credits, career.playCount));
        var scoreFiles = Directory.GetFiles(save, "*.save").Where(f => Path.GetFileName(f) != "career.save").ToList();
        string paris = scoreFiles.Single(f => File.ReadAllText(f).Contains("Ada"));
        string damaged = scoreFiles.First(f => f != paris);
        File.WriteAllText(damaged, "{ not a score");

        using (var game = new Game(save, steamName: "Ada")) {
            Assert.Equal((score, 1), (Career.CareerData.credits, Career.CareerData.playCount));
            Assert.Equal(2, Career.LeaderboardData.GetBestBusLength(Map.PARIS));
            Assert.Equal(1, Career.LeaderboardData.GetPlayCount(Map.PARIS));
            Assert.Equal("Ada", GameMaster.LeaderboardRepository.getPersonalRecords(Map.PARIS).Single().name);
            Assert.DoesNotContain("not a score", File.ReadAllText(damaged));
            var menu = game.Run("key Space", "click Singleplayer", "wait 3", "show");
            Assert.Contains("CAREER SCORE: " + score, menu);
            Assert.Contains("BestLength: 2", menu);
        }
    }

    [Fact]
    public void CreditsReachingACost_UnlockThatMapAndBus_WithTheirAchievements() {
        string save = folder();
        Directory.CreateDirectory(save);
        File.WriteAllText(Path.Combine(save, "career.save"), JsonUtility.ToJson(new CareerData("Ada", new List<BusNames.BusName>(), new List<Map>(), 490, 4)));
        using var game = Round(game: new Game(save));
        var suburbs = Assets.Maps.getScenePrefab(Map.SUBURBS);
        Assert.Contains("UNLOCK_SCHOOL", Steam.Achievements);
        Assert.DoesNotContain("UNLOCK_SUBURB", Steam.Achievements);
        Assert.False(suburbs.IsUnlocked(Career.CareerData.credits));
        Crash(game);
        int credits = Career.CareerData.credits;
        Assert.InRange(credits, 500, 999);
        Assert.Equal(5, Career.CareerData.playCount);
        Assert.True(suburbs.IsUnlocked(credits));
        Assert.Contains("UNLOCK_SUBURB", Steam.Achievements);
        Assert.False(Assets.Buses.getBusPrefab(BusNames.BusName.PARTY).isUnlocked(credits));
        Assert.DoesNotContain("UNLOCK_PARTY", Steam.Achievements);
    }

    [Fact]
    public void FlyCamScreenshot_HidesThePanel_WritesAPngUnderTheDataFolder_AndFlashesTheBorder() {
        using var game = Round();
        game.Run("key Escape", "click FlyCam", "click Screenshot");
        var shot = Screenshot.script;
        Assert.Equal(0f, shot.panel.alpha);
        var file = Directory.GetFiles(Path.Combine(game.Folder, "screenshots"), "*.png").Single();
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
        game.Run("wait 0.25");
        Assert.True(shot.screenshotBorder.alpha > 0.5f, "the border flashes");
        game.Run("wait 1");
        Assert.Equal(0f, shot.screenshotBorder.alpha, 1);
        Assert.Equal(1f, shot.panel.alpha);
        Assert.Equal(GameStateNames.GameStateName.FlyCam, State);
    }

    [Fact]
    public void ARoundLongerThan100_IsSubmitted_AndTheGameOversLeaderboardListsIt() {
        string records = Path.GetTempFileName();
        using var server = new LeaderboardServer.Server(0, records, Engine.DataFile("leaderboard-keys.tsv"));
        server.Start();
        using var game = Round(game: new Game(leaderboard: server.Url));
        RoundTests.Bus.segmentManager.createXSegments(150);
        Crash(game);
        int length = ScoreHandler.script.busCount();
        Assert.True(length >= 150);
        Assert.Contains("SnackbarMessage: SCORE SUBMITTED", game.Show());
        Assert.Contains("GET_150", Steam.Achievements);
        Assert.DoesNotContain("GET_300", Steam.Achievements);
        game.Run("click Leaderboard");
        for (int i = 0; i < 50 && GameMaster.LeaderboardRepository.getWeeklyRecords(Map.PARIS).Count == 0; i++) game.Run("wait 0.1");
        game.Run("wait 0.1");
        var board = game.Show();
        Assert.Contains("FIRST_SUBMIT", Steam.Achievements);
        Assert.Contains("RecordName: Tester", board);
        Assert.Contains("RecordLength: " + length, board);
        Assert.Contains(length.ToString(), File.ReadAllText(records));
    }

    [Fact]
    public void AnUnreachableServer_LeavesTheGameRunning() {
        using var game = Round();
        RoundTests.Bus.segmentManager.createXSegments(101);
        Crash(game);
        Assert.Contains("SnackbarMessage: SCORE SUBMITTED", game.Show());
        for (int i = 0; i < 50 && GameMaster.LeaderboardRepository.isSubmitting; i++) game.Run("wait 0.1");
        Assert.False(GameMaster.LeaderboardRepository.isSubmitting);
        Assert.DoesNotContain("FIRST_SUBMIT", Steam.Achievements);
        game.Run("key R", "wait 1");
        Assert.Equal(GameStateNames.GameStateName.Driving, State);
    }
}
