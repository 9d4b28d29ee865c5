/*
 * Scriptable asset holding description text for the three multiplayer game modes; any other mode
 * gets no text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameModeDescriptions", menuName = "GameModeDescriptions")]
public class GameModeDescriptions : ScriptableObject
{
    public string multiplayer;
    public string pacifist;
    public string first_to;

    //returns the description text for a game mode
    public string gameModeDescription(GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Multiplayer:
                return multiplayer;
            case GameMode.M_Pacifist:
                return pacifist;
            case GameMode.M_First_To:
                return first_to;
            default:
                return "";
        }
    }
}
