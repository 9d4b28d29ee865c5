/*
 * Tracks the time race's drop-off countdown, which starts at 30 seconds. onUpdateTime subtracts
 * each frame's time and raises onTimeEnd on every call while the time is at or below zero.
 * foundDropOff adds 10 seconds plus the passenger count times the map's multiplier.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeRaceContext
{
  int MAX_TIME_TO_DROP_OFF;
  float BASE_ADDITIONAL_TIME;
  float timeMultiplier;
  public Dictionary<MapNames.Map, float> timeMultiplierByMap = new Dictionary<MapNames.Map, float>() {
    {MapNames.Map.PARIS, 0.2f},
  };

  public System.Action onTimeEnd;
  float timeToDropOff;

  public TimeRaceContext()
  {
    MAX_TIME_TO_DROP_OFF = 30;
    BASE_ADDITIONAL_TIME = 10;
    MapNames.Map currentMap = GameMaster.script.currentMap();
    // Maps missing from the table fall back to a multiplier of 0.2. GameMaster.script must already
    // exist when this constructor runs.
    timeMultiplier = timeMultiplierByMap.ContainsKey(currentMap) ? timeMultiplierByMap[currentMap] : 0.2f;
    resetTime();
  }

  public float remainingTime()
  {
    return timeToDropOff;
  }

  public void resetTime()
  {
    timeToDropOff = MAX_TIME_TO_DROP_OFF;
  }

  public void onUpdateTime()
  {
    timeToDropOff -= Time.deltaTime;

    if (timeToDropOff <= 0)
    {
      onTimeEnd();
    }
  }

  public void foundDropOff(int passengerCount)
  {
    // With 5 passengers on Paris, 5 × 0.2 = 1, so 11 seconds are added.
    float timeAdd = passengerCount * timeMultiplier;
    timeToDropOff += BASE_ADDITIONAL_TIME + timeAdd;
  }
}
