/*
 * Scriptable asset listing bus variants, each with three segment prefabs, a picture, a display
 * name and a credit cost; lookup by name falls back to the first entry.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BusPrefabs", menuName = "BusPrefabs")]
public class BusPrefabs : ScriptableObject
{
    public BusPrefab[] prefabs;

    public BusPrefab getBusPrefab(BusNames.BusName name) {

        foreach (BusPrefab p in prefabs) {
            if (p.name == name)
                return(p);
        }

        return prefabs[0];
    }

    
}
[System.Serializable]
public struct BusPrefab
{
    
    public BusNames.BusName name;
    public GameObject segment1;
    public GameObject segment2;
    public GameObject segment3;

    public Sprite image;
    public string displayName;

    public int credits;

    /// <summary>
    /// Unlocked when the cost is at most the player's credits, e.g. cost 100 with 120 credits.
    /// </summary>
    public bool isUnlocked(int playerCredits)
    {
        return(credits <= playerCredits);
    }
}
