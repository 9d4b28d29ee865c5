/*
 * Holds a mode's six state components and builds the name-to-state map that the state handler
 * dispatches through. initialize must run before the handler uses the map. It hands the slow-time
 * handler to the end and initiate states, so those slots must hold EndGameState and InitiateState
 * subclasses or the casts throw. It also points every state back at the handler.
 */
using System.Collections.Generic;
using UnityEngine;
using GameStates.Common;

public class GameModeHandler : MonoBehaviour
{
    public GameState inititateState, startState, driveState, pauseState, endState, flyCamState;

    public Dictionary<GameStateNames.GameStateName, GameState> stateMap;

    public void initialize(GameStateHandler gameStateHandler, SlowTimeHandler slowTimeHandler)
    {
        stateMap = new Dictionary<GameStateNames.GameStateName, GameState>()
        {
            {GameStateNames.GameStateName.Initiate, inititateState},
            {GameStateNames.GameStateName.Start, startState},
            {GameStateNames.GameStateName.Driving, driveState},
            {GameStateNames.GameStateName.Pause, pauseState},
            {GameStateNames.GameStateName.End, endState},
            {GameStateNames.GameStateName.FlyCam, flyCamState},
        };

        ((EndGameState)endState).Init(slowTimeHandler);
        ((InitiateState)inititateState).Init(slowTimeHandler);

        foreach (GameState state in stateMap.Values)
        {
            state.handler = gameStateHandler;
        }
    }
}
