using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A started game driven by typed commands, as a player drives the start.</summary>
public sealed class Game : IDisposable {
    public readonly string Folder;
    readonly StringWriter output = new StringWriter();
    readonly Commands commands;

    public Game(string folder = null, string leaderboard = "http://127.0.0.1:9", string steamName = "Tester") {
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "busgame-test-" + Guid.NewGuid().ToString("N"));
        UnityEngine.Debug.enabled = false;
        Boot.Start(new StartSettings { SaveFolder = Folder, LeaderboardServer = leaderboard, SteamName = steamName });
        commands = new Commands(output);
    }

    /// <summary>Runs the command lines and returns what they printed.</summary>
    public string Run(params string[] lines) {
        output.GetStringBuilder().Clear();
        foreach (var line in lines) commands.Execute(line);
        return output.ToString();
    }

    public string Show() => Run("show");

    public void Dispose() => Engine.Reset();
}
