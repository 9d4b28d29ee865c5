using System;

/// <summary>
/// Adds time race hooks for a countdown tick and remaining-time updates.
/// </summary>
public class TimeRaceEvents : SinglePlayerEvents
{
  public Action onCountDown = () => { };
  public Action<float> onTimeUpdated = (float remainingTime) => { };
}
