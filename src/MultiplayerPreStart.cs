/*
 * Builds the local player's bus when the pre-start network state is entered, then switches to
 * Queue. Entry takes the camera and player factory from the controller, spawns the player at its
 * spawn point, and prepares the bus, its end-check callbacks and camera. It also sets up drop-off
 * handling, starts the drop-off arrow with the active drop-offs and connects the HUD and power-up
 * UI. It then gives the controller a new BusHealthCheck. If a local player already exists, entry
 * only refreshes dependencies. loop requests the game start once the player count matches the
 * room's maximum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public partial class MultiplayerPreStart : NetworkGameState
{
  private NetworkPlayerFactory playerFactory;
  private NetworkCamera cam;
  private MultiplayerPreStartCamera preStartCam;

  public override void enter()
  {
    // Must run before the spawn, because cam and playerFactory come from the controller here.
    assignDependencies();

    if (NetworkPlayer.LocalPlayerInstance == null)
    {
      Transform spawn = controller.getSpawnLocationForPlayer(PhotonNetwork.LocalPlayer.UserId);
      // spawn in bus
      NetworkPlayer networkPlayer = playerFactory.createPlayer(spawn);

      // All later steps use the components bundle returned here, so this call comes first.
      BusComponents components = prepareBusForMultiplayer(networkPlayer);
      components.boost.useConfig(MultiplayerConfig.JUMP_RECHARGE_TIME);
      busEventCallbacks(networkPlayer, components);
      prepareCamera(components.bus.transform, components.bus.GetComponent<CameraTargets>());
      prepareDropOff(components.bus);
      // The arrow is given the drop-offs that are active right now.
      networkPlayer.bus.arrow.init(DropOffManager.script.activeDropOffs);
      MultiplayerHUD.script.assignBusCallbacks(components.bus);

      PowerUpUIManager.script.assignPowerUpCallbacks(networkPlayer.GetComponent<PowerUpManager>());
      controller.busHealth = new BusHealthCheck(components.events);

      // queue
      controller.updateState(NetworkGameStateNames.Queue);
    }
  }

  void prepareCamera(Transform target, CameraTargets camTargets)
  {
    // The main camera is frozen while the added pre-start camera tracks the bus; exit undoes both.
    cam.toggleFreezeCamera(true);
    preStartCam = cam.gameObject.AddComponent<MultiplayerPreStartCamera>();
    preStartCam.setTarget(target);
    preStartCam.toggleOnOff(true);
    cam.addTargets(camTargets);
  }

  BusComponents prepareBusForMultiplayer(NetworkPlayer player)
  {
    TransitBus localCompositeBus = player.GetComponent<TransitBus>();
    BusComponents components = new BusComponents(localCompositeBus);
    components.events.onCollisionCallback += cam.collisionScreenShake;
    // The bus stays paused and inactive until MultiplayerQueue.enableDriving resumes input and
    // activates it.
    components.drive.pauseInput();
    localCompositeBus.assignCamera(cam.transform);
    localCompositeBus.toggleActiveBus(false);
    localCompositeBus.initializeBus(true, components, BusFactory.script.busColor);
    // Entering an object tagged teleport makes the bus lose all of its segments.
    localCompositeBus.onTriggerEnterCallback += col => handleBusTriggerEnter(components, col);

    return components;
  }

  void handleBusTriggerEnter(BusComponents components, Collider col)
  {
    if (col.gameObject.tag.Equals("teleport"))
    {
      components.segmentManager.loseAllSegments();
    }
  }

  void busEventCallbacks(NetworkPlayer player, BusComponents components)
  {
    PlayerCommunicator playerCommunicator = player.GetComponent<PlayerCommunicator>();
    // Each end-check update passes its timer value to the network player.
    components.events.onUpdateEndCheck += player.propagateDeathTimer;
    components.events.onFinishEndCheck += (finished) =>
    {
      // -1 clears the shown death timer in every case. Only a finished check switches to Death and
      // broadcasts STOPPED_MOVING.
      player.propagateDeathTimer(-1);
      if (finished)
      {
        controller.updateState(NetworkGameStateNames.Death);
        playerCommunicator.propagatePlayerDead(GameEndCause.STOPPED_MOVING);
      }
    };
  }

  void assignDependencies()
  {
    cam = controller.cam;
    playerFactory = controller.playerFactory;
  }

  public override void exit()
  {
    preStartCam.toggleOnOff(false);
    cam.toggleFreezeCamera(false);
    LoadingScreen.script.fadeOut(0.2f);
  }

  public override void loop()
  {
    // Offline, the maximum is taken as 0, so the start flag is set only while the players
    // dictionary is empty. Online with MaxPlayers 4, the flag is set once exactly 4 players are
    // registered.
    int maxPlayers;
    if (PhotonNetwork.OfflineMode)
    {
      maxPlayers = 0;
    }
    else
    {
      maxPlayers = PhotonNetwork.CurrentRoom.MaxPlayers;
    }
    if (controller.state.players.Count == maxPlayers)
    {
      // MultiplayerQueue waits on this flag before moving to Start.
      controller.state.triggerStartGame = true;
    }
  }
}
