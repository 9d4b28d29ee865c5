using UnityEngine;

/// <summary>
/// On trigger, creates a fresh TimeRaceContext and wires it up. Countdown ticks update and publish
/// the remaining time, running out kills the player bus, game start resets the timer, and each
/// drop-off adds time based on the total passenger count. The game callbacks are attached before
/// base.trigger runs, and the bus drop-off callback is attached after it.
/// </summary>
public class TimeRaceStart : StartGameState
{
  public override void trigger(GameStateNames.GameStateName previousState)
  {
    TimeRaceContext context = new TimeRaceContext();
    assignGameEventCallbacks(context);
    base.trigger(previousState);
    assignBusEventCallbacks(context);
  }

  public override void exit()
  {
    base.exit();
  }

  public override void loop()
  {
    base.loop();
  }

  void assignGameEventCallbacks(TimeRaceContext context)
  {
    // This cast yields null unless the handler's events were created as TimeRaceEvents.
    TimeRaceEvents events = handler.singlePlayerEvents as TimeRaceEvents;

    context.onTimeEnd += () =>
    {
      handler.playerBus.busDie();
    };

    events.onCountDown += () =>
    {
      context.onUpdateTime();
      events.onTimeUpdated(context.remainingTime());
    };

    events.onGameStart += (BusComponents components) =>
    {
      context.resetTime();
    };
  }

  void assignBusEventCallbacks(TimeRaceContext context)
  {
    handler.playerBus.events.foundDropOffCallback += (delta, total, max) =>
    {
      context.foundDropOff(total);
    };
  }
}
