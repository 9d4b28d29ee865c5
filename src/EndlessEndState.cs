/*
 * Endless end state; its overrides are all empty, so none of the end-game behaviour runs.
 */
using UnityEngine;

public class EndlessEndState : EndGameState
{
    public override void Start() { }
    public override void trigger(GameStateNames.GameStateName previousState)
    {
    }

    public override void exit()
    {
    }
    public override void loop()
    {
    }

}
