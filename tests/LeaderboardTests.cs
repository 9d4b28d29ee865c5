using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using CareerProgress;
using MapNames;
using Xunit;
using static MenuTests;

public sealed class LeaderboardTests : IDisposable {
    readonly string folder = Path.Combine(Path.GetTempPath(), "busgame-board-" + Guid.NewGuid().ToString("N"));
    readonly LeaderboardServer.Server server;
    readonly string url;

    // The server holds, for Paris, a record from last month and eleven of this week; for Suburbs one;
    // for Miami a restart, whose name carries no time.
    public LeaderboardTests() {
        Directory.CreateDirectory(folder);
        var records = Path.Combine(folder, "records.tsv");
        var old = DateTime.Now.AddDays(-40).ToString(LeaderboardServer.Server.DateFormat, CultureInfo.InvariantCulture);
        File.WriteAllText(records, "paris\t" + old + "\t1\t5000\tOld|600\nmiami\t" + old + "\t2\t300\tRex\n");
        server = new LeaderboardServer.Server(0, records, StandIn.Engine.DataFile("leaderboard-keys.tsv"));
        server.Start();
        url = server.Url;
        for (int i = 1; i <= 11; i++) post("paris", 100 * i, "P" + i, 60 + i);
        post("suburb", 777, "Sue", 5);
    }

    public void Dispose() {
        server.Dispose();
        Directory.Delete(folder, true);
    }

    void post(string map, int length, string name, int seconds) {
        var keys = File.ReadAllLines(StandIn.Engine.DataFile("leaderboard-keys.tsv")).Select(l => l.Split('\t')).First(c => c[0] == map);
        using var http = new HttpClient();
        http.PostAsync(url + "/setrec.php", new FormUrlEncodedContent(new Dictionary<string, string> {
            ["cod"] = keys[2], ["uid"] = Guid.NewGuid().ToString("N"), ["val"] = length.ToString(CultureInfo.InvariantCulture), ["txt"] = name + "|" + seconds,
        })).Result.EnsureSuccessStatusCode();
    }

    /// <summary>The rows of the career view's leaderboard, top to bottom: time, name, length.</summary>
    static string[] rows() {
        var content = UnityEngine.Object.FindObjectOfType<MenuLeaderboardUI>().content;
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<LeaderboardRecord>())
            .Select(r => r.time.text + " " + r.name.text + " " + r.length.text).ToArray();
    }

    static string[] blanks(int count) => Enumerable.Repeat("  ", count).ToArray();

    [Fact]
    public void TheCareerViewShowsTheTopTenOfTheChosenMapThenBlankRows() {
        using var game = Menu(leaderboard: url);
        var shown = game.Run("click Career", "wait 1", "show");
        Assert.Equal(new[] { "PARIS", "SUBURBS", "MIAMI", "MUSEUM", "RING", "CORIOLIS" }, Values(shown, "MapName"));
        Assert.Equal(new[] { "ALL_TIME", "WEEKLY", "PERSONAL" }, new[] { "ALL_TIME", "WEEKLY", "PERSONAL" }.SelectMany(t => Values(shown, t)));
        Assert.Equal(new[] { "10:00 Old 5000", "01:11 P11 1100", "01:10 P10 1000", "01:09 P9 900", "01:08 P8 800",
            "01:07 P7 700", "01:06 P6 600", "01:05 P5 500", "01:04 P4 400", "01:03 P3 300" }, rows());
        Assert.Contains("Time: 10:00", shown);

        game.Run("click Suburbs");
        Assert.Equal(new[] { "00:05 Sue 777" }.Concat(blanks(9)), rows());

        // a restart is coded as 999 s
        game.Run("click Miami");
        Assert.Equal(new[] { "16:39 Rex 300" }.Concat(blanks(9)), rows());
    }

    [Fact]
    public void WeeklyLeavesOutOlderRecordsAndAllTimeBringsThemBack() {
        using var game = Menu(leaderboard: url);
        game.Run("click Career", "wait 1", "click WEEKLY");
        Assert.Equal(Enumerable.Range(2, 10).Reverse().Select(i => $"01:{i:00} P{i} {i * 100}"), rows());
        game.Run("click ALL_TIME");
        Assert.Equal("10:00 Old 5000", rows()[0]);
    }

    [Fact]
    public void PersonalComesFromTheLocalScoresEvenWithTheServerDown() {
        using var game = Menu(before: () => {
            Career.Script.InsertMapScore(Map.PARIS, new LeaderboardRecordData("Me", 75, "", 150));
            Career.Script.InsertMapScore(Map.PARIS, new LeaderboardRecordData("Me", 200, "", 420));
        });
        game.Run("click Career", "wait 1");
        Assert.Equal(blanks(10), rows());
        game.Run("click PERSONAL");
        Assert.Equal(new[] { "03:20 Me 420", "01:15 Me 150" }.Concat(blanks(8)), rows());
        game.Run("click Suburbs");
        Assert.Equal(blanks(10), rows());
    }
}
