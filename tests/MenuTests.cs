using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BusNames;
using CareerProgress;
using MapNames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests {
    /// <summary>A game with that many career credits, at the single-player menu; before runs at the title.</summary>
    public static Game Menu(int credits = 0, string steamName = "Tester", string leaderboard = "http://127.0.0.1:9", Action before = null) {
        var folder = Path.Combine(Path.GetTempPath(), "busgame-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "career.save"),
            JsonUtility.ToJson(new CareerData("", new List<BusName>(), new List<Map>(), credits, 0)));
        var game = new Game(folder, leaderboard, steamName);
        before?.Invoke();
        game.Run("key Space", "click Singleplayer", "wait 3");
        return game;
    }

    /// <summary>The texts shown by objects of that name, in screen order.</summary>
    public static string[] Values(string shown, string name) =>
        shown.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).ToArray();

    [Fact]
    public void AModeListsTheMapsOfferingItAndConfirmLoadsTheChosenMapInThatMode() {
        using var game = Menu(credits: 600);
        var shown = game.Show();
        Assert.Equal(new[] { "Classic", "Time Race", "Aerial", "Endless" }, Values(shown, "Mode"));
        Assert.Equal(GameMode.Classic, GameMaster.gameModeConfig.gameMode);
        Assert.Equal(new[] { "PARIS", "SUBURBS", "MIAMI", "MUSEUM", "RING", "CORIOLIS" }, Values(shown, "MapName"));

        shown = game.Run("click TimeRace", "wait 1", "show");
        Assert.Equal(new[] { "PARIS", "SUBURBS", "MIAMI", "MUSEUM", "CORIOLIS" }, Values(shown, "MapName"));
        Assert.Equal(new[] { "0 SCORE", "500 SCORE", "1500 SCORE", "3000 SCORE", "8000 SCORE" }, Values(shown, "Cost"));
        Assert.Equal(3, Values(shown, "Locked").Length);

        Assert.DoesNotContain("Prompt:", game.Run("click Miami", "show"));
        Assert.Contains("Prompt: PLAY <B>SUBURBS</B>?", game.Run("click Suburbs", "show"));
        game.Run("click Confirm", "wait 3");
        Assert.Equal(Assets.SceneOf(Map.SUBURBS), SceneManager.GetActiveScene().name);
        Assert.Equal(GameMode.TimeRace, GameMaster.gameModeConfig.gameMode);
        Assert.NotNull(Object.FindObjectOfType<TimeRaceDrive>());
    }

    [Fact]
    public void DeclineOrUICancelClosesThePromptAndReselectsTheMap() {
        using var game = Menu();
        var overlay = Object.FindObjectOfType<SinglePlayerMenu>().overlay;
        Assert.Contains("Prompt: PLAY <B>PARIS</B>?", game.Run("click Paris", "show"));
        Assert.Equal("Confirm", EventSystem.current.currentSelectedGameObject.name);
        Assert.Equal(1, overlay.alpha);
        Assert.DoesNotContain("Prompt:", game.Run("click Decline", "show"));
        Assert.Equal("Paris", EventSystem.current.currentSelectedGameObject.name);
        Assert.Equal(0, overlay.alpha);

        Assert.Contains("Prompt:", game.Run("click Paris", "show"));
        Assert.DoesNotContain("Prompt:", game.Run("key Escape", "show"));
        Assert.Equal("Paris", EventSystem.current.currentSelectedGameObject.name);
        Assert.Equal(0, overlay.alpha);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MapsAreListedMostPlayedFirstWithThePlayersBestLengthWhereUnlocked() {
        using var game = Menu(credits: 5000, before: () => {
            Career.Script.InsertMapScore(Map.MUSEUM, new LeaderboardRecordData("Tester", 60, "", 300));
            Career.Script.InsertMapScore(Map.MUSEUM, new LeaderboardRecordData("Tester", 90, "", 1234));
            Career.Script.InsertMapScore(Map.CORIOLIS, new LeaderboardRecordData("Tester", 90, "", 50));
            Career.Script.InsertMapScore(Map.CORIOLIS, new LeaderboardRecordData("Tester", 90, "", 70));
            Career.Script.InsertMapScore(Map.SUBURBS, new LeaderboardRecordData("Tester", 30, "", 80));
        });
        var shown = game.Show();
        Assert.Equal(new[] { "MUSEUM", "CORIOLIS", "SUBURBS", "PARIS", "MIAMI", "RING" }, Values(shown, "MapName"));
        // Coriolis (8000) is locked: its best length is hidden
        Assert.Equal(new[] { "1,234", "80", "0", "0", "0" }, Values(shown, "BestLength"));
        Assert.Single(Values(shown, "Locked"));
        Assert.Equal(new[] { "PARIS", "RING", "ENDLESS" }, Values(game.Run("click Endless", "wait 1", "show"), "MapName"));
        Assert.Equal(new[] { "CAVE" }, Values(game.Run("click Aerial", "wait 1", "show"), "MapName"));
    }

    [Fact]
    public void TheGarageCyclesTheUnlockedBusesAndTheNextRoundSpawnsTheChosenBusInThePickedColour() {
        using var game = Menu(credits: 1200);
        var camera = Object.FindObjectOfType<SinglePlayerMenuCamera>();
        Assert.Contains("BusName: Transit", game.Run("click Next", "show"));

        game.Run("click Garage", "wait 1.5");
        Assert.True(Vector3.Distance(camera.transform.position, camera.busViewPoint.position) < 1);
        Assert.Contains("BusName: School Bus", game.Run("click Next", "wait 0.5", "show"));
        var preview = Object.FindObjectsOfType<Bus>().Single(b => b.type == BusName.SCHOOL);
        var moved = Vector3.Distance(preview.transform.position, global::Menu.Garage);
        Assert.InRange(moved, 0.5f, 20f);
        Assert.Contains("BusName: Party Bus", game.Run("click Next", "show"));
        Assert.Contains("BusName: Transit", game.Run("click Next", "show"));
        Assert.Contains("BusName: Party Bus", game.Run("click Previous", "show"));

        game.Run("click Color", "set Red 0", "set Green 0.5", "set Blue 1", "click Use");
        var blue = new Color(0, 0.5f, 1);
        Assert.Equal(blue, BusFactory.script.busColor);
        Assert.Equal(blue, Object.FindObjectOfType<BusSelectMenu>().sharedDynamicMat.color);
        var config = JsonUtility.FromJson<PlayerConfig>(File.ReadAllText(Path.Combine(game.Folder, "player.config")));
        Assert.Equal(BusName.PARTY, config.lastSelectedBus);

        game.Run("click Map", "wait 0.5", "click Paris", "click Confirm", "wait 3");
        var bus = Object.FindObjectsOfType<Bus>().Single();
        Assert.Equal(BusName.PARTY, bus.type);
        Assert.Equal(blue, bus.busColor);
    }

    [Fact]
    public void NavigationSwitchesViewsAndClosesTheOpenPrompt() {
        using var game = Menu();
        var menu = Object.FindObjectOfType<SinglePlayerMenu>();
        game.Run("click Paris");
        var shown = game.Run("click Career", "wait 1", "show");
        Assert.DoesNotContain("Prompt:", shown);
        Assert.Empty(Values(shown, "Mode"));
        Assert.Equal(new[] { "ALL_TIME" }, Values(shown, "ALL_TIME"));

        shown = game.Run("click Garage", "wait 1", "show");
        Assert.Empty(Values(shown, "ALL_TIME"));
        Assert.Empty(Values(shown, "Mode"));
        Assert.False(menu.bgOverlay.gameObject.activeSelf);

        shown = game.Run("click Map", "wait 1", "show");
        Assert.Equal(4, Values(shown, "Mode").Length);
        Assert.True(menu.bgOverlay.gameObject.activeSelf);
        Assert.Contains("BusName: Transit", game.Run("click Next", "show"));
    }

    [Fact]
    public void ThePlayerInfoShowsTheSteamNameAndTheCareerScoreWithSeparators() {
        using var game = Menu(credits: 1234567, steamName: "Zoë");
        var shown = game.Show();
        Assert.Contains("PlayerName: Zoë", shown);
        Assert.Contains("CareerScore: CAREER SCORE: 1,234,567", shown);
    }
}
