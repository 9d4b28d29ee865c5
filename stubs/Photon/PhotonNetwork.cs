// Stand-in for PUN's PhotonNetwork: the client's calls into the in-process cloud (PhotonCloud.cs).
// Connecting, the lobby and matchmaking answer through the callbacks on the next frame; offline
// mode makes its one local room at once. Instantiate copies a prefab registered by name
// (StandIn.Photon.RegisterPrefab), owned by the local player.
using System.Linq;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun {
    public static class PhotonNetwork {
        public static string GameVersion { get => PhotonCloud.gameVersion; set => PhotonCloud.gameVersion = value; }
        public static PunLogLevel LogLevel { get => PhotonCloud.logLevel; set => PhotonCloud.logLevel = value; }
        public static string NickName { get => PhotonCloud.local.NickName; set => PhotonCloud.local.NickName = value; }
        public static Player LocalPlayer => PhotonCloud.local;

        /// <summary>Offline mode: no server, no lobby; the room calls make one local room. Turning it on raises OnConnectedToMaster.</summary>
        public static bool OfflineMode { get => PhotonCloud.offline; set => PhotonCloud.setOffline(value); }
        /// <summary>True once connected (OnConnectedToMaster), in a room too, and in offline mode.</summary>
        public static bool IsConnected => PhotonCloud.connected;
        public static bool IsMasterClient => PhotonCloud.offline || PhotonCloud.room != null && PhotonCloud.room.masterClient == PhotonCloud.local;
        public static Room CurrentRoom => PhotonCloud.room;
        /// <summary>The players of the current room in the order they joined; empty outside a room.</summary>
        public static Player[] PlayerList =>
            PhotonCloud.room == null ? new Player[0] : PhotonCloud.room.Players.OrderBy(p => p.Key).Select(p => p.Value).ToArray();

        public static bool ConnectUsingSettings() => PhotonCloud.connect();
        public static void Disconnect() => PhotonCloud.disconnect();
        public static bool JoinLobby() => PhotonCloud.joinLobby();
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null) => PhotonCloud.createRoom(roomName, roomOptions);
        public static bool JoinRoom(string roomName) => PhotonCloud.joinRoom(roomName);
        public static bool JoinRandomRoom() => PhotonCloud.joinRandomRoom();
        public static bool LeaveRoom() => PhotonCloud.leaveRoom();
        public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null) =>
            PhotonCloud.instantiate(prefabName, position, rotation);
        public static void Destroy(GameObject targetGo) => PhotonCloud.destroy(targetGo);
        public static void Destroy(PhotonView targetView) { if (targetView != null) PhotonCloud.destroy(targetView.gameObject); }
    }
}
