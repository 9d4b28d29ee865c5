/*
 * Start phase of the first-to-length multiplayer mode. enter reads the room's target length;
 * resets the local bus position, every player's passengers, lines and segments, and the local
 * boost; then begins tracking. It then runs a countdown coroutine and listens for segment growth.
 * When the countdown ends, the clock hides, bus stops start with the master flag, every player's
 * line recording begins, and the state switches to Driving. When the local bus reaches the target
 * length, a game-over room property is published for all players.
 */
using Photon.Pun;

public class M_FirstToStart : NetworkGameState
{
    /// <summary>
    /// Default of 1; enter replaces it from the room options.
    /// </summary>
    int targetBusLength = 1;

    NetworkSegmentMover mover;
    NetworkDrive drive;
    BusComponents components;

    public override void enter()
    {
        targetBusLength = controller.getRoomOptions().targetLength;
        components = NetworkPlayer.LocalPlayerInstance.bus.components;
        mover = components.segmentMover;
        drive = components.drive;

        reset();
        assignBusCallbacks(NetworkPlayer.LocalPlayerInstance);

        controller.report = new MultiplayerStateReport(controller.state.players);
        controller.state.gameClockCoroutine = startReadyClock();
        StartCoroutine(controller.state.gameClockCoroutine);
        listenForTargetBusLength();
        controller.onGameStart();
        drive.resumeInput();
    }

    System.Collections.IEnumerator startReadyClock()
    {
        // Counts down once per second: starting at 3, for example, the loop decrements to 2, 1 and
        // 0 and waits after each, so about three seconds pass before the start.
        controller.state.preStartReadyTime = MultiplayerConfig.GAME_START_COUNT_DOWN;
        while (controller.state.preStartReadyTime >= 1)
        {
            controller.state.preStartReadyTime--;
            yield return new UnityEngine.WaitForSeconds(1);
        }

        MultiplayerHUD.script.gameClockUI.toggleClock(false);
        // Passes IsMasterClient, so only the master client gets true.
        BusStopManager.script.gameStart(PhotonNetwork.IsMasterClient);
        
        foreach (NetworkPlayer player in state.players.Values)
        {
            player.GetComponent<NetworkSegmentMover>().startRecordingLine();
        }

        controller.updateState(NetworkGameStateNames.Driving);
    }

    void listenForTargetBusLength()
    {
        // Subscribed on enter and removed once the target is hit, so the signal is sent once per
        // subscription.
        components.events.onAddSegmentCallback += reachedTargetBusLength;
    }
    void reachedTargetBusLength(int totalLength)
    {
        // With a target of 5, adding the fifth segment reports 5 and sends the signal; totals past
        // the target also qualify.
        if (totalLength >= targetBusLength)
        {
            sendEndGameSignal();
            components.events.onAddSegmentCallback -= reachedTargetBusLength;
        }
    }
    void sendEndGameSignal()
    {
        // tell other player the game has ended
        ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
        // The flag goes out as a shared room property under GAME_OVER_KEY; no local state changes
        // here.
        roomProperties.Add(MultiplayerController.GAME_OVER_KEY, true);
        PhotonNetwork.CurrentRoom.SetCustomProperties(roomProperties);
    }

    void reset()
    {
        // reset position for winning player as well
        UnityEngine.Transform spawn = controller.getSpawnLocationForPlayer(PhotonNetwork.LocalPlayer.UserId);
        NetworkPlayer.LocalPlayerInstance.transform.position = spawn.position;
        NetworkPlayer.LocalPlayerInstance.transform.rotation = spawn.rotation;

        foreach(NetworkPlayer player in state.players.Values)
        {
            player.bus.resetPassengers();
            player.GetComponent<NetworkSegmentMover>().resetLine();
            player.segmentManager.resetAllSegments();
        }
        // Input is paused during the reset and resumed only at the end of enter.
        drive.pauseInput();

        Bus.localBus.toggleActiveBus(false);
        Bus.localBus.resetPassengers();
        Bus.localBus.components.boost.resetAll();
    }

    void assignBusCallbacks(NetworkPlayer player)
    {
        player.GetComponent<PlayerCommunicator>().beginTracking();
    }

    public override void exit() { }

    public override void loop() { }

}
