/*
 * Base state component: trigger records the state being left, while Start, loop and exit are empty
 * hooks for subclasses.
 */
using UnityEngine;

public class GameState : MonoBehaviour {
    public GameStateHandler handler;

    public GameStateNames.GameStateName previousState;

    public virtual void Start() { }
    public virtual void trigger(GameStateNames.GameStateName previousState)
    {
        this.previousState = previousState;
    }

    public virtual void loop(){}

    public virtual void exit(){}
}
