/*
 * Base class for the multiplayer states. loadState stores the shared controller and state, and
 * enter, loop and exit are empty hooks for subclasses; onStateEnter starts as a no-op.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;

public class NetworkGameState : MonoBehaviour
{
  public MultiplayerController controller;
  public MultiplayerState state;
  public Action onStateEnter = () => { };

  public void loadState(MultiplayerController controller, MultiplayerState state)
  {
    this.controller = controller;
    this.state = state;
  }

  public virtual void enter() { }
  public virtual void loop() { }
  public virtual void exit() { }

}
