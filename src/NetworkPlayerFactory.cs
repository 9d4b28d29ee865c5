/*
 * Spawns the networked player through Photon at a spawn transform's position and rotation, and
 * returns its NetworkPlayer component.
 */
using UnityEngine;
using Photon.Pun;
using System;

public class NetworkPlayerFactory
{
    /*
    This class adds a level of indirection in our code a server/client decide whether we instantiate an object or not.

    So the class doesn't assume too much (being used strictly for gameplay) It should take the spawnpoint as a param
    */
    public NetworkPlayer createPlayer(Transform spawn)
    {
        return PhotonNetwork.Instantiate("NetworkPlayer", spawn.position, spawn.rotation, 0)
            .GetComponent<NetworkPlayer>();
    }

    private Vector3 spawnRandomLocation(Vector3 spawnPos)
    {
        int RADIUS = 30;
        // Integer Random.Range excludes its maximum, so the x and z offsets run from -30 to 29,
        // while the height is fixed at 5.
        return new Vector3(UnityEngine.Random.Range(-RADIUS, RADIUS) + spawnPos.x, 5, UnityEngine.Random.Range(-RADIUS, RADIUS) + spawnPos.z);
    }

}
