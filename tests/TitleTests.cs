using System;
using System.IO;
using StandIn;
using Xunit;

public class TitleTests {
    [Fact]
    public void TitleCoverGoesOnAKeyAndSingleplayerLoadsTheMenuWithItsMusic() {
        using var game = new Game();
        Assert.Contains("Cover: PRESS ANY KEY", game.Show());
        game.Run("key Space");
        Assert.DoesNotContain("PRESS ANY KEY", game.Show());
        game.Run("click Singleplayer", "wait 4");
        Assert.StartsWith("scene: Menu", game.Show());
        var music = GameMaster.script.music;
        Assert.Same(music.songsForScenes[0], music.current);
        Assert.True(music.current.isPlaying);

        // back at the title, whose own persistent objects give way to the kept ones
        GameMaster.script.LoadScene(MapNames.Map.TITLE_MENU);
        Assert.Contains("Cover: PRESS ANY KEY", game.Run("wait 3", "show"));
        game.Run("key Space", "click Singleplayer", "wait 4");
        Assert.StartsWith("scene: Menu", game.Show());
    }

    [Fact]
    public void MultiplayerLoadsTheLobbyAndQuitEndsTheProgram() {
        using var game = new Game();
        game.Run("key Space", "click Multiplayer", "wait 4");
        Assert.StartsWith("scene: Lobby", game.Show());
        game.Run("quit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void TheGamesQuitButtonEndsTheProgram_AndTheNextStartKeepsItsAchievements() {
        string folder;
        using (var game = new Game()) {
            game.Run("key Space", "click Quit");
            Assert.True(Engine.QuitRequested);
            folder = game.Folder;
        }
        var console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try {
            using var again = new Game(folder);
            Assert.Contains("FIRST_LAUNCH", Steam.Achievements);
        } finally {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("achievement:", printed.ToString());
    }
}
