using System.Linq;
using Xunit;

/// <summary>Three laps of the README's long round on Paris (the whole round, to 150, is too long for a test).</summary>
public class ParisLoopTests {
    [Fact]
    public void EachLapOfTheSquareBoardsAtTheStopAndGrowsAtTheDropOff_WithoutTapsTheBusStallsAtTheNorthWall() {
        using var game = new Game();
        game.Run("key Space", "click Singleplayer", "wait 3", "click Paris", "click Confirm", "wait 3", "key W 1000", "wait 2.9");
        var lap = Enumerable.Repeat(new[] { "key D 0.1", "wait 0.6" }, 67).SelectMany(tap => tap).ToArray();
        var lengths = Enumerable.Range(0, 3).Select(_ => { game.Run(lap); return RoundTests.Bus.segmentManager.segmentCount; }).ToArray();
        Assert.Equal(2, lengths[0]);   // the first stop fills the 8 seats
        Assert.InRange(lengths[1] - lengths[0], 6, 9);
        Assert.InRange(lengths[2] - lengths[1], 6, 9);

        game.Run("wait 8");
        Assert.Equal(GameStateNames.GameStateName.End, RoundTests.State);
        Assert.InRange(RoundTests.Bus.transform.position.z, 285, 300);
        Assert.Contains("Length: " + RoundTests.Bus.segmentManager.segmentCount, game.Show());
    }
}
