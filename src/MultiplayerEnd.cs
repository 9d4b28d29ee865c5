/*
 * Ends the match by briefly slowing time, then freezing every bus and handing the controller's
 * report to onGameEndCallback. While this state is active, the UICancel or Pause button calls
 * activateFlyCam(false).
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;

public class MultiplayerEnd : NetworkGameState
{
  public override void loop()
  {
    if (controller.player.GetButtonDown("UICancel") || controller.player.GetButtonDown("Pause"))
    {
      controller.activateFlyCam(false);
    }
  }

  public override void enter()
  {
    StartCoroutine(gameEndSequence());
  }

  public override void exit()
  {
  }

  IEnumerator gameEndSequence()
  {
    yield return slowTime();
    // stop everything
    stopAllMovement();
  }

  IEnumerator slowTime()
  {
    float originalT = 1;
    float t = originalT;
    float originalTimeScale = Time.timeScale;
    float originalFixedDeltaTime = Time.fixedDeltaTime;

    // t falls from 1 to 0.2, a total of 0.8, losing four times the unscaled frame time on each
    // pass. Time scale follows Lerp(0, half the original, t): with an original of 1, it goes from
    // 0.5 down to about 0.1. fixedDeltaTime is scaled by the same factor so physics steps keep
    // pace.
    while (t > 0.2f)
    {
      Time.timeScale = Mathf.Lerp(0f, originalTimeScale / 2f, t / originalT);
      Time.fixedDeltaTime = originalFixedDeltaTime * Time.timeScale;

      float unscaledDeltaTime = Time.unscaledDeltaTime;
      float slowdownFactor = 4;

      t -= unscaledDeltaTime * slowdownFactor;
      yield return new WaitForSeconds(Time.unscaledDeltaTime);
    }

    // Both values are restored before stopAllMovement runs, so time snaps back to its original
    // speed.
    Time.timeScale = originalTimeScale;
    Time.fixedDeltaTime = originalFixedDeltaTime;
  }

  void stopAllMovement()
  {
    // Stop all players and their DropOffCompass so all are frozen

    foreach (var pair in state.players)
    {
      // Null entries in the players dictionary are skipped.
      if (pair.Value != null)
      {
        pair.Value.GetComponent<SegmentManager>().endGrowingSegments();
        pair.Value.GetComponent<Bus>().toggleActiveBus(false);
      }

    }

    // The camera is disabled, and the local boost is turned off before the report is sent.
    controller.cam.enabled = false;
    NetworkPlayer.LocalPlayerInstance.GetComponent<NetworkBoost>().deactivate();
    controller.onGameEndCallback(controller.report);
  }
}
