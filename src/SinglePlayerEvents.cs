/*
 * Groups the single-player game event delegates. Each one starts as an empty lambda, so callers
 * can invoke it or add handlers without checking for null.
 */
using System;

public class SinglePlayerEvents
{
  public Action<BusComponents> onGameStart = (BusComponents busComponents) => { };
  public Action onGamePause = () => { };
  public Action onGameResume = () => { };
  public Action onEnterFlyCam = () => { };
  public Action onLeaveFlyCam = () => { };
  public Action<BusComponents> onEndGame = (playerBus) => { };
  public Action<BusComponents> onBusSpawn = components => { };
  public Action<int> OnSubmitScore = length => { };
}
