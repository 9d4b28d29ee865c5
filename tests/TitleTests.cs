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
    public void TheGamesQuitButtonEndsTheProgram() {
        using var game = new Game();
        game.Run("key Space", "click Quit");
        Assert.True(Engine.QuitRequested);
    }
}
