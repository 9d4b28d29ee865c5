using UnityEngine;

/// <summary>
/// Initiate state for the time race; every override simply defers to InitiateState.
/// </summary>
public class TimeRaceInitiate : InitiateState
{
  public override void trigger(GameStateNames.GameStateName previousState)
  {
    base.trigger(previousState);
  }

  public override void exit()
  {
    base.exit();
  }

  public override void loop()
  {
    base.loop();
  }
}
