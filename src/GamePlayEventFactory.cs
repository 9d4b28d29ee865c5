/// <summary>
/// Maps a game mode to its event object: TimeRace gets TimeRaceEvents, while Classic and every
/// other mode get plain SinglePlayerEvents.
/// </summary>
public class GamePlayEventFactory
{
  public static SinglePlayerEvents gamePlayEvents(GameMode gameMode)
  {
    switch (gameMode)
    {
      case GameMode.Classic:
        return new SinglePlayerEvents();
      case GameMode.TimeRace:
        return new TimeRaceEvents();
      default:
        return new SinglePlayerEvents();
    }
  }
}
