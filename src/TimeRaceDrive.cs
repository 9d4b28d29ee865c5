using UnityEngine;

/// <summary>
/// Driving state for the time race. After the base loop it raises onCountDown on the handler's
/// TimeRaceEvents, which is fetched on trigger.
/// </summary>
public class TimeRaceDrive : DriveState
{
  TimeRaceEvents events;

  public override void trigger(GameStateNames.GameStateName previousState)
  {
    base.trigger(previousState);
    events = handler.singlePlayerEvents as TimeRaceEvents;
  }

  public override void exit()
  {
    base.exit();
  }

  public override void loop()
  {
    base.loop();
    events.onCountDown();
  }
}
