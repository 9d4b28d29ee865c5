/*
 * Asset holding one prefab per game mode that can be created from the editor's asset menu;
 * gameModePrefab maps a mode to its field.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameModePrefabs", menuName = "GameModePrefabs")]
public class GameModePrefabs : ScriptableObject
{
    public GameObject classic;
    public GameObject aerial;
    public GameObject timeRace;
    public GameObject endless;
    public GameObject multiplayer;
    public GameObject m_pacifist;
    public GameObject m_firstTo;
    
    public GameObject gameModePrefab(GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Aerial:
                return aerial;

            case GameMode.Classic:
                return classic;

            case GameMode.TimeRace:
                return timeRace;

            case GameMode.Endless:
                return endless;

            case GameMode.Multiplayer:
                return multiplayer;
            
            case GameMode.M_Pacifist:
                return m_pacifist;
            
            case GameMode.M_First_To:
                return m_firstTo;
        }

        // Any mode not in the switch falls back to the classic prefab; a field left unassigned
        // returns null instead.
        return classic;
    }

}
