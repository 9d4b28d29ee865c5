/*
 * Names six game states, from Initiate through Driving and Pause to End and FlyCam.
 */
namespace GameStateNames
{
    public enum GameStateName
    {
        Initiate,
        Start,
        Driving,
        Pause,
        End,
        FlyCam
    }
}
