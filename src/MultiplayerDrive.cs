/*
 * Turns on the local bus when the driving state is entered. After a 2-second grace period, loop
 * starts the shared BusHealthCheck end check whenever the bus is judged stopped and no check is
 * already running. exit stops the delay coroutine and any check coroutine started here.
 */
using System.Collections;
using UnityEngine;

public class MultiplayerDrive : NetworkGameState
{
  bool isAfterInitialDelay = false;
  BusComponents components;
  BusHealthCheck busHealth;

  public override void enter()
  {
    components = Bus.localBus.components;
    busHealth = controller.busHealth;
    Bus.localBus.toggleActiveBus(true);
    StartCoroutine(initialTimerDelay());
  }

  public override void exit()
  {
    StopAllCoroutines();
  }

  public override void loop()
  {
    if (state == null || components == null)
    {
      return;
    }

    if (!isAfterInitialDelay)
    {
      return;
    }

    if (!busHealth.isChecking && busHealth.isBusStopMoving(components.rb))
    {
      StartCoroutine(busHealth.startEndCheck(components.rb));
    }
  }

  IEnumerator initialTimerDelay()
  {
    yield return new WaitForSeconds(2f);
    isAfterInitialDelay = true;
  }
}
