/*
 * Collects the six network game states assigned in this component's fields into a lookup keyed by
 * state name. initialize must run before the map is used: it hands every state the shared
 * controller and multiplayer state through loadState, then returns the same dictionary kept in
 * stateMap.
 */
using System.Collections.Generic;
using UnityEngine;

public class M_GameModeHandler : MonoBehaviour
{
    public NetworkGameState preStart;
    public NetworkGameState queue;
    public NetworkGameState start;
    public NetworkGameState drive;
    public NetworkGameState death;
    public NetworkGameState end;
    public Dictionary<NetworkGameStateNames, NetworkGameState> stateMap;

    public Dictionary<NetworkGameStateNames, NetworkGameState> initialize(MultiplayerController m_controller, MultiplayerState m_state)
    {
        // Building a new dictionary on each call means a repeated initialize does not hit
        // duplicate-key errors from Add.
        stateMap = new Dictionary<NetworkGameStateNames, NetworkGameState>();
        stateMap.Add(NetworkGameStateNames.PreStart, preStart);
        stateMap.Add(NetworkGameStateNames.Queue, queue);
        stateMap.Add(NetworkGameStateNames.Start, start);
        stateMap.Add(NetworkGameStateNames.Driving, drive);
        stateMap.Add(NetworkGameStateNames.Death, death);
        stateMap.Add(NetworkGameStateNames.End, end);

        foreach (NetworkGameState networkGameState in stateMap.Values)
        {
            networkGameState.loadState(m_controller, m_state); 
        }

        return stateMap;
    }
}
