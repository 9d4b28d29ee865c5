/*
 * Lets players drive while they wait for the match to begin. Entry resumes local input, activates
 * the bus, invokes onStateEnter, starts the bus stops and fires onQueueStart; on the master client
 * it also opens the room. A coroutine waits for state.triggerStartGame, then the master closes and
 * hides the room and every client moves to Start. In loop, only the master's Multiplayer Start
 * press triggers the start.
 */
using System.Collections;
using Photon.Pun;
using UnityEngine;

public class MultiplayerQueue : NetworkGameState
{
  NetworkDrive drive;

  public override void enter()
  {
    drive = NetworkPlayer.LocalPlayerInstance.GetComponent<NetworkDrive>();
    enableDriving();
    onStateEnter();
    BusStopManager.script.gameStart(PhotonNetwork.IsMasterClient);
    controller.onQueueStart.Invoke();
    StartCoroutine(waitForPlayersToStart());
    if (PhotonNetwork.IsMasterClient)
    {
      PhotonNetwork.CurrentRoom.IsOpen = true;
    }
  }

  void enableDriving()
  {
    drive.resumeInput();
    Bus.localBus.toggleActiveBus(true);
  }

  public override void exit()
  {

  }

  IEnumerator waitForPlayersToStart()
  {
    // The flag can come from MultiplayerPreStart's player count check or from the master's button
    // press.
    yield return new WaitUntil(() => controller.state.triggerStartGame); // Given by the Master Client
    closeRoom();
    controller.updateState(NetworkGameStateNames.Start);
  }

  void closeRoom()
  {
    if (PhotonNetwork.IsMasterClient)
    {
      PhotonNetwork.CurrentRoom.IsOpen = false;
      PhotonNetwork.CurrentRoom.IsVisible = false;
    }
  }

  public override void loop()
  {
    if (controller.player.GetButtonDown("Multiplayer Start"))
    {
      if (PhotonNetwork.IsMasterClient)
      {
        NetworkPlayer.LocalPlayerInstance.triggerStartGame();
      }
    }
  }
}
