/*
 * Runs the pre-match countdown and the match clock. enter moves the local bus back to its spawn,
 * clears every player's passengers, line and segments, begins tracking and creates a fresh
 * MultiplayerStateReport. The ready clock then starts the game clock and the bus stops, begins
 * line recording for all players and switches to Driving. When the game clock reaches zero, the
 * room's game-over property is set. exit stops nothing, so the game clock keeps running after the
 * state changes.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MultiplayerStart : NetworkGameState
{
  NetworkSegmentMover mover;
  NetworkDrive drive;
  BusComponents components;

  public override void enter()
  {
    components = NetworkPlayer.LocalPlayerInstance.bus.components;
    mover = components.segmentMover;
    drive = components.drive;

    reset();
    assignBusCallbacks(NetworkPlayer.LocalPlayerInstance);

    controller.report = new MultiplayerStateReport(controller.state.players);

    // The coroutine is stored in the shared state so other code can refer to the running clock.
    controller.state.gameClockCoroutine = startReadyClock();
    StartCoroutine(controller.state.gameClockCoroutine);

    controller.onGameStart.Invoke();

    // reset paused input, and it is resumed here, but the bus stays inactive until
    // MultiplayerDrive activates it.
    drive.resumeInput();
  }

  IEnumerator startReadyClock()
  {
    controller.state.preStartReadyTime = MultiplayerConfig.GAME_START_COUNT_DOWN;

    // With a countdown of 3, the value goes to 2, 1 and then 0, with one second of waiting after
    // each step, so driving starts after three seconds.
    while (controller.state.preStartReadyTime >= 1)
    {
      controller.state.preStartReadyTime--;
      yield return new WaitForSeconds(1);
    }

    StartCoroutine(startGameClock());
    BusStopManager.script.gameStart(PhotonNetwork.IsMasterClient);

    foreach (NetworkPlayer player in state.players.Values)
    {
      player.GetComponent<NetworkSegmentMover>().startRecordingLine();
    }

    controller.updateState(NetworkGameStateNames.Driving);
  }

  IEnumerator startGameClock()
  {
    // The room property must hold an int, because unboxing any other type throws
    // InvalidCastException.
    controller.gameTime = (int)PhotonNetwork.CurrentRoom.CustomProperties["gameTimeSec"];

    if (MultiplayerConfig.IS_OVERRIDE_GAME_TIME)
    {
      controller.gameTime = MultiplayerConfig.OVERRIDE_GAME_TIME;
    }

    // The decrement comes after each wait, so a game time of 60 lasts about 60 seconds.
    while (controller.gameTime > 0)
    {
      yield return new WaitForSeconds(1);
      controller.gameTime--;
    }

    sendEndGameSignal();
  }

  void sendEndGameSignal()
  {
    var hashtable = new Hashtable();
    hashtable.Add(MultiplayerController.GAME_OVER_KEY, true);
    PhotonNetwork.CurrentRoom.SetCustomProperties(hashtable);
  }

  void reset()
  {
    Transform spawn = controller.getSpawnLocationForPlayer(PhotonNetwork.LocalPlayer.UserId);
    NetworkPlayer.LocalPlayerInstance.transform.position = spawn.position;
    NetworkPlayer.LocalPlayerInstance.transform.rotation = spawn.rotation;

    foreach (NetworkPlayer player in state.players.Values)
    {
      player.bus.resetPassengers();
      player.GetComponent<NetworkSegmentMover>().resetLine();
      player.segmentManager.resetAllSegments();
    }

    // The local bus is paused and made inactive again so it cannot move during the countdown.
    drive.pauseInput();
    Bus.localBus.toggleActiveBus(false);
    Bus.localBus.resetPassengers();
    Bus.localBus.components.boost.resetAll();
  }

  void assignBusCallbacks(NetworkPlayer player)
  {
    player.GetComponent<PlayerCommunicator>().beginTracking();
  }

  public override void exit()
  {

  }

  public override void loop()
  {
  }
}
