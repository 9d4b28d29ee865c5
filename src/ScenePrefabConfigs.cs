/*
 * Scriptable asset listing map configs and resolving them by map name, by scene name or by index.
 * Both name lookups and sceneToMap return the first entry when nothing matches, so a caller that
 * must tell a miss apart calls exists first. Each config also carries its own unlock rule.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ScenePrefabs", menuName = "ScenePrefabs")]
public class ScenePrefabConfigs : ScriptableObject
{
    public ScenePrefabConfig[] prefabs;

    //returns a config if name exists in list
    public ScenePrefabConfig getScenePrefab(MapNames.Map name) {

        foreach (ScenePrefabConfig p in prefabs)
        {
            if (p.name == name)
                return(p);
        }

        Debug.Log("No Map exists for scene: " + name.ToString() + ". Using default.");
        // prefabs[0] is the fallback, so the array must not be empty and its first element should
        // be a usable map.
        return prefabs[0];
    }


    public ScenePrefabConfig getScenePrefab(string scene)
    {

        foreach (ScenePrefabConfig p in prefabs)
        {
            if (p.sceneName == scene)
                return (p);
        }

        Debug.Log("No Map exists for scene. Using default");
        return prefabs[0];
    }



    public int getLength() {
        return (prefabs.Length);
    }
    
    /// <summary>
    /// No bounds check here; valid indices run from 0 to getLength() - 1.
    /// </summary>
    public ScenePrefabConfig getConfigAtIndex(int index)
    {
        return prefabs[index];
    }


    public MapNames.Map sceneToMap(string scene)
    {
        foreach (ScenePrefabConfig p in prefabs)
        {
            if (p.sceneName == scene)
                return (p.name);
        }

        Debug.Log("No Map exists for scene. Using default");
        return prefabs[0].name;
    }


    public bool exists(string scene) {

        foreach (ScenePrefabConfig s in prefabs) {
            if (s.sceneName == scene)
                return (true);
        }

        return (false);
    }

    

}

[System.Serializable]
public struct ScenePrefabConfig
{

    public MapNames.Map name;
    public GameObject cameraPrefab;
    public Sprite image;
    public string displayName;

    public string sceneName;
    public bool isMultiplayerEnabled;

    public bool isDebug;
    public bool isGameMap; //set to true if this map is to be played in game

    public bool isHidden; //should it be part of the player values?

    public bool isMenu;
    public GameMode[] gameModes;
    public int credits;
    

    /// <summary>
    /// Compares absolute values, so signs are ignored: credits -50 against 40 player credits gives
    /// 50 &lt;= 40, so the map stays locked. A map is also locked unless it is a game map and not a
    /// debug map.
    /// </summary>
    public bool IsUnlocked(int playerCredits)
    {
        return  Mathf.Abs(credits) <= Mathf.Abs(playerCredits) &&  isGameMap && !isDebug;
    }




}
