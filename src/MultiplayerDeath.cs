/*
 * Handles the local player's death. It stops the player's input, bus and boost, copies the players
 * dictionary into an array and adds one of them as a camera target. In loop, the Spectate Next and
 * Spectate Previous buttons step through that array with wraparound. spectateTarget is a field
 * that starts at 0 and keeps its value between entries.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerDeath : NetworkGameState
{
    Player player;
    NetworkPlayer[] players;
    int spectateTarget;

    public override void enter()
    {
        player = controller.player;
        NetworkBoost networkBoost = NetworkPlayer.LocalPlayerInstance.GetComponent<NetworkBoost>();
        NetworkPlayer.LocalPlayerInstance.GetComponent<NetworkDrive>().pauseInput();
        NetworkPlayer.LocalPlayerInstance.GetComponent<Bus>().toggleActiveBus(false);
        networkBoost.deactivate();
        // The array is a snapshot, so players who join or leave after entering this state are not
        // seen.
        players = new NetworkPlayer[controller.state.players.Count];
        controller.state.players.Values.CopyTo(players, 0);
        spectate();

        controller.onDeathStart.Invoke();
    }

    void spectate()
    {
        // With one player or none, the camera targets are left unchanged.
        if (players.Length <= 1)
        {
            return;
        }
        NetworkPlayer target = players[spectateTarget];
        controller.cam.addTargets(target.GetComponent<CameraTargets>());
    }

    public override void exit()
    {
    }

    public override void loop()
    {
        if (player.GetButtonDown("Spectate Next"))
        {
            spectateTarget = clampSpectateTarget(spectateTarget + 1);
            spectate();
        }

        if (player.GetButtonDown("Spectate Previous"))
        {
            spectateTarget = clampSpectateTarget(spectateTarget - 1);
            spectate();
        }
    }

    /// <summary>
    /// With 3 players, stepping up from 2 gives 3, which wraps to 0. Stepping down from 0 gives -1,
    /// which wraps to 2.
    /// </summary>
    int clampSpectateTarget(int newValue)
    {
        // wrap around to the other side if goes over or under
        if (newValue > players.Length - 1)
        {
            newValue = 0;
        }
        else if (newValue < 0)
        {
            newValue = Mathf.Max(players.Length - 1, 0);
        }

        return newValue;
    }
}
