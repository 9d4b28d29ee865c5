/*
 * Static lookups from a game mode to its display label and to its term key, plus a reverse search
 * from a label to a mode.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameModeHumanText
{
    public static Dictionary<GameMode, string> labelMap = new Dictionary<GameMode, string>()
    {
        {GameMode.Classic, "Classic"},
        {GameMode.TimeRace, "TimeRace"},
        {GameMode.Endless, "Endless"},
        {GameMode.Aerial, "Aerial"},
        {GameMode.Multiplayer, "Multiplayer"},
        {GameMode.M_Pacifist, "Pacifist"},
        {GameMode.M_First_To, "First To"}
    };

    public static Dictionary<GameMode, string> GameModeToTerm = new Dictionary<GameMode, string>()
    {
        {GameMode.Classic, "game_mode_classic"},
        {GameMode.TimeRace, "game_mode_time_race"},
        {GameMode.Endless, "game_mode_endless"},
        {GameMode.Aerial, "game_mode_aerial"},
        {GameMode.Multiplayer, "game_mode_multiplayer"},
        {GameMode.M_Pacifist, "game_mode_pacifist"},
        {GameMode.M_First_To, "game_mode_first_to"}
    };

    public static GameMode labelToGameMode(string label)
    {
        // A linear search over the label map returns the first mode whose label equals the input
        // exactly, case-sensitive.
        foreach(GameMode gameMode in labelMap.Keys)
        {
            if (labelMap[gameMode].Equals(label))
            {
                return gameMode;
            }
        }

        // Unknown labels, null included, are logged and fall back to Classic; for example,
        // "First_To" gives Classic because the stored label is "First To".
        Debug.Log("failed to find game mode: " + label);
        return GameMode.Classic;
    }
}
