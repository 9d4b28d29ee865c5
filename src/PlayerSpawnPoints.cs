/*
 * Publishes its child transforms, in hierarchy order, as a static spawn point array during Awake,
 * replacing any earlier array.
 */
using UnityEngine;

public class PlayerSpawnPoints : MonoBehaviour
{ 
    public static Transform[] spawnPoints;


    void Awake()
    {
        spawnPoints = new Transform[transform.childCount];
        int i = 0;
        foreach (Transform spawnPoint in transform) {
            spawnPoints[i] = spawnPoint;
            i ++;
        }
    }

    public static Transform getSinglePlayerSpawn() {
        // Throws if the object has no children.
        return spawnPoints[0];
    }

}
