// The start's and the tests' handles on the Photon stand-in: prefabs that PhotonNetwork.Instantiate
// finds by name (Unity loads them from Resources), and rooms that other, virtual players made, their
// objects and their leaving.
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace StandIn {
    public static class Photon {
        /// <summary>Registers a prefab (with a PhotonView) for PhotonNetwork.Instantiate(name, ...).</summary>
        public static void RegisterPrefab(string name, GameObject prefab) => PhotonCloud.prefabs[name] = prefab;

        /// <summary>Seeds a room made by playerCount virtual players ("Guest 1", ...), who do nothing; the lobby lists it if open, visible and not full.</summary>
        public static Room AddRoom(string name, RoomOptions options, int playerCount) => PhotonCloud.addRoom(name, options, playerCount);

        /// <summary>Instantiates a registered prefab in the client's room as the owner's own client would: the owner, a virtual player, owns it.</summary>
        public static GameObject Instantiate(Player owner, string prefabName, Vector3 position, Quaternion rotation) =>
            PhotonCloud.instantiate(prefabName, position, rotation, owner);

        /// <summary>A virtual player leaves the client's room.</summary>
        public static void Leave(Player player) => PhotonCloud.leave(player);
    }
}
