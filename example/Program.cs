// The start: plays the Unity player's part. It builds the game's scenes in code (Boot), then reads
// typed commands, one a line, from standard input or from the file named on the command line.
using System;
using System.IO;

public static class Program {
    public static int Main(string[] args) {
        Boot.Start(StartSettings.FromEnvironment());
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        var commands = new Commands(Console.Out);
        string line;
        while (!StandIn.Engine.QuitRequested && (line = input.ReadLine()) != null) {
            commands.Execute(line);
        }
        return 0;
    }
}

/// <summary>The start's settings: environment variables with their defaults.</summary>
public class StartSettings {
    public string SaveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".busgame");
    public string LeaderboardServer = "https://zenritro.com";
    public string SteamName = "Player";

    public static StartSettings FromEnvironment() {
        var s = new StartSettings();
        s.SaveFolder = Environment.GetEnvironmentVariable("BUSGAME_SAVE_FOLDER") ?? s.SaveFolder;
        s.LeaderboardServer = Environment.GetEnvironmentVariable("BUSGAME_LEADERBOARD_SERVER") ?? s.LeaderboardServer;
        s.SteamName = Environment.GetEnvironmentVariable("BUSGAME_STEAM_NAME") ?? s.SteamName;
        return s;
    }
}
