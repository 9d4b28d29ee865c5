// Stand-in for Photon's cloud (the game's server), held in process: one client, the rooms in
// memory, matchmaking by name or at random, and the callbacks, which reach every enabled
// MonoBehaviourPunCallbacks at the start of the next frame, as the network's answers would.
// Rooms that other players made are seeded by the start or the tests (StandIn.Photon.AddRoom).
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using StandIn;
using UnityEngine;

namespace Photon.Realtime {
    internal enum ClientState { Disconnected, ConnectingToMaster, ConnectedToMaster, Joining, Joined }

    internal static class PhotonCloud {
        // Photon's error codes for failed matchmaking
        internal const short GameIdAlreadyExists = 32766, GameFull = 32765, GameClosed = 32764,
            NoRandomMatchFound = 32760, GameDoesNotExist = 32758;

        internal static readonly List<Room> rooms = new List<Room>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<GameObject> instantiated = new List<GameObject>();
        static readonly List<Action> pending = new List<Action>();
        static HashSet<string> listed = new HashSet<string>();
        static bool listQueued;

        internal static ClientState state;
        internal static bool offline, inLobby;
        internal static Room room;
        internal static Player local;
        internal static string gameVersion;
        internal static PunLogLevel logLevel;

        static PhotonCloud() {
            reset();
            Engine.FrameStart += deliver;
            Engine.Resetting += reset;
        }

        static void reset() {
            rooms.Clear(); prefabs.Clear(); instantiated.Clear(); pending.Clear(); listed.Clear();
            listQueued = false;
            state = ClientState.Disconnected;
            offline = inLobby = false;
            room = null;
            local = new Player("", newId());
            gameVersion = null;
            logLevel = PunLogLevel.ErrorsOnly;
        }

        internal static string newId() => Guid.NewGuid().ToString();

        // ---- callbacks, one frame later ----

        internal static void later(Action action) => pending.Add(action);

        internal static void raise(Action<MonoBehaviourPunCallbacks> call) => later(() => callbacks(call));
        /// <summary>Raises the callback next frame if the event still applies then.</summary>
        internal static void raise(Func<bool> stillDue, Action<MonoBehaviourPunCallbacks> call) =>
            later(() => { if (stillDue()) callbacks(call); });

        static void deliver() {
            if (pending.Count == 0) return;
            var due = pending.ToArray();
            pending.Clear();
            foreach (var action in due) action();
        }

        static void callbacks(Action<MonoBehaviourPunCallbacks> call) {
            var targets = Engine.components.OfType<MonoBehaviourPunCallbacks>().Where(c => c.onEnabled && !c.destroyed).ToArray();
            foreach (var target in targets) {
                if (target.destroyed || !target.onEnabled) continue;
                try { call(target); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        /// <summary>Merges string-keyed properties into target (a null value removes the key); returns what changed.</summary>
        internal static Hashtable merge(Hashtable target, Hashtable changes) {
            var changed = new Hashtable();
            foreach (var pair in changes) {
                if (!(pair.Key is string)) continue;
                if (pair.Value == null) target.Remove(pair.Key); else target[pair.Key] = copy(pair.Value);
                changed[pair.Key] = copy(pair.Value);
            }
            return changed;
        }
        // values travel serialized: a receiver gets its own arrays
        static object copy(object value) => value is Array a ? a.Clone() : value;

        static void error(string message) => Debug.LogError(message);

        // ---- connection ----

        internal static bool connected => offline || state >= ClientState.ConnectedToMaster;

        internal static bool connect() {
            if (offline) { error("ConnectUsingSettings() is not possible in offline mode."); return false; }
            if (state != ClientState.Disconnected) { error("ConnectUsingSettings() failed: the client is already " + state + "."); return false; }
            state = ClientState.ConnectingToMaster;
            later(() => {
                if (state != ClientState.ConnectingToMaster) return;
                state = ClientState.ConnectedToMaster;
                callbacks(cb => cb.OnConnectedToMaster());
            });
            return true;
        }

        internal static void setOffline(bool value) {
            if (value == offline) return;
            if (value && state != ClientState.Disconnected) { error("Can't start offline mode while connected."); return; }
            if (!value && room != null) leaveRoom(false);
            offline = value;
            if (value) raise(() => offline, cb => cb.OnConnectedToMaster());
        }

        internal static void disconnect() {
            if (!offline && state == ClientState.Disconnected) return;
            if (room != null) leaveRoom(false);
            state = ClientState.Disconnected;
            offline = inLobby = false;
            raise(cb => cb.OnDisconnected(DisconnectCause.DisconnectByClientLogic));
        }

        // ---- lobby ----

        internal static bool joinLobby() {
            if (offline) { error("JoinLobby() is not possible in offline mode: there is no lobby."); return false; }
            if (state != ClientState.ConnectedToMaster || inLobby) {
                error("JoinLobby() failed: the client is " + state + (inLobby ? " and already in the lobby" : "") + ".");
                return false;
            }
            inLobby = true;
            later(() => {
                if (!inLobby) return;
                callbacks(cb => cb.OnJoinedLobby());
                listed.Clear();
                var list = lobbyList();
                callbacks(cb => cb.OnRoomListUpdate(list));
            });
            return true;
        }

        static bool full(Room r) => r.maxPlayers > 0 && r.PlayerCount >= r.maxPlayers;
        static bool listable(Room r) => r.isVisible && r.isOpen && !full(r);

        /// <summary>The rooms listed now, and a RemovedFromList entry for each one listed before that no longer is.</summary>
        static List<RoomInfo> lobbyList() {
            var list = new List<RoomInfo>();
            var now = new HashSet<string>();
            foreach (var r in rooms.Where(listable)) { list.Add(r.listing()); now.Add(r.Name); }
            foreach (var name in listed.Where(n => !now.Contains(n))) list.Add(new RoomInfo(name) { RemovedFromList = true });
            listed = now;
            return list;
        }

        /// <summary>Sends the lobby a new list next frame when the client is in it.</summary>
        internal static void roomsChanged() {
            if (!inLobby || listQueued) return;
            listQueued = true;
            later(() => {
                listQueued = false;
                if (!inLobby) return;
                var list = lobbyList();
                if (list.Count > 0) callbacks(cb => cb.OnRoomListUpdate(list));
            });
        }

        // ---- rooms ----

        static bool canMatch(string operation) {
            if (state == ClientState.ConnectedToMaster && room == null) return true;
            error(operation + " failed: the client is " + state + "; it must be connected to the master server and not in a room.");
            return false;
        }

        /// <summary>Offline mode has one local room, made at once by any of the room calls.</summary>
        static bool enterOffline(string name, RoomOptions options) {
            if (room != null) { error("Offline mode: the client is already in the room '" + room.Name + "'."); return false; }
            enter(new Room(string.IsNullOrEmpty(name) ? "offline room" : name, options));
            return true;
        }

        static void enter(Room r) {
            r.add(local);
            room = r;
            state = offline ? state : ClientState.Joined;
            inLobby = false;
            raise(() => room == r, cb => cb.OnJoinedRoom());
        }

        internal static bool createRoom(string name, RoomOptions options) {
            if (offline) return enterOffline(name, options);
            if (!canMatch("CreateRoom()")) return false;
            var made = new Room(string.IsNullOrEmpty(name) ? newId() : name, options);
            state = ClientState.Joining;
            later(() => {
                if (state != ClientState.Joining) return;
                if (rooms.Any(r => r.Name == made.Name)) {
                    state = ClientState.ConnectedToMaster;
                    callbacks(cb => cb.OnCreateRoomFailed(GameIdAlreadyExists, "A game with the specified id already exist."));
                    return;
                }
                rooms.Add(made);
                enter(made);
                roomsChanged();
            });
            return true;
        }

        internal static bool joinRoom(string name) {
            if (offline) return enterOffline(name, null);
            if (string.IsNullOrEmpty(name)) { error("JoinRoom() failed: a room name is needed."); return false; }
            if (!canMatch("JoinRoom()")) return false;
            state = ClientState.Joining;
            later(() => {
                if (state != ClientState.Joining) return;
                var r = rooms.FirstOrDefault(x => x.Name == name);
                short code; string message;
                if (r == null) { code = GameDoesNotExist; message = "Game does not exist"; }
                else if (!r.isOpen) { code = GameClosed; message = "Game closed"; }
                else if (full(r)) { code = GameFull; message = "Game full"; }
                else { enter(r); roomsChanged(); return; }
                state = ClientState.ConnectedToMaster;
                callbacks(cb => cb.OnJoinRoomFailed(code, message));
            });
            return true;
        }

        internal static bool joinRandomRoom() {
            if (offline) return enterOffline(null, null);
            if (!canMatch("JoinRandomRoom()")) return false;
            state = ClientState.Joining;
            later(() => {
                if (state != ClientState.Joining) return;
                // Photon's default matchmaking fills the oldest room first
                var r = rooms.FirstOrDefault(listable);
                if (r == null) {
                    state = ClientState.ConnectedToMaster;
                    callbacks(cb => cb.OnJoinRandomFailed(NoRandomMatchFound, "No match found"));
                    return;
                }
                enter(r);
                roomsChanged();
            });
            return true;
        }

        /// <summary>Leaves the room: the client's networked objects are destroyed and an empty room is gone.</summary>
        internal static bool leaveRoom(bool backToMaster = true) {
            if (room == null) { error("LeaveRoom() failed: the client is not in a room."); return false; }
            var left = room;
            left.Players.Remove(local.actorNumber);
            room = null;
            if (left.Players.Count == 0) rooms.Remove(left);
            foreach (var go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
            instantiated.Clear();
            if (!offline) state = ClientState.ConnectedToMaster;
            inLobby = false;
            if (backToMaster) raise(() => room == null && connected, cb => cb.OnConnectedToMaster());
            roomsChanged();
            return true;
        }

        // ---- objects ----

        /// <summary>A copy of the registered prefab, owned by the local player or by the owner given (a virtual player's object).</summary>
        internal static GameObject instantiate(string prefabName, Vector3 position, Quaternion rotation, Player owner = null) {
            if (room == null) { error("Failed to Instantiate prefab: " + prefabName + ". The client should be in a room."); return null; }
            if (!prefabs.TryGetValue(prefabName ?? "", out var prefab) || prefab == null) {
                error("Failed to Instantiate prefab: " + prefabName + ". No prefab of that name was registered (StandIn.Photon.RegisterPrefab).");
                return null;
            }
            if (prefab.GetComponent<PhotonView>() == null) { error("Failed to Instantiate prefab: " + prefabName + ". It has no PhotonView."); return null; }
            GameObject go = null;
            // the owner is set before the copy wakes, so Awake already sees it
            Engine.Build(() => {
                go = UnityEngine.Object.Instantiate(prefab, position, rotation);
                foreach (var view in go.GetComponentsInChildren<PhotonView>(true)) view.owner = owner ?? local;
            });
            instantiated.Add(go);
            return go;
        }

        internal static void destroy(GameObject go) {
            if (go == null) return;
            var view = go.GetComponent<PhotonView>();
            if (view == null) { error("Failed to 'network-remove' GameObject '" + go.name + "': it has no PhotonView."); return; }
            if (room == null) { error("Failed to 'network-remove' GameObject '" + go.name + "': the client is not in a room."); return; }
            if (!view.IsMine && !PhotonNetwork.IsMasterClient) {
                error("Failed to 'network-remove' GameObject '" + go.name + "': the client is neither its owner nor the master client.");
                return;
            }
            instantiated.Remove(go);
            UnityEngine.Object.Destroy(go);
        }

        // ---- seeded rooms and their virtual players ----

        internal static Room addRoom(string name, RoomOptions options, int playerCount) {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("A seeded room needs a name.");
            if (rooms.Any(r => r.Name == name)) throw new ArgumentException("A room named '" + name + "' exists already.");
            if (playerCount < 1) throw new ArgumentException("A room holds at least one player.");
            var made = new Room(name, options);
            for (int i = 0; i < playerCount; i++) made.add(new Player("Guest " + (i + 1), newId()));
            rooms.Add(made);
            roomsChanged();
            return made;
        }

        /// <summary>A virtual player leaves the client's room: OnMasterClientSwitched (when it was the master), then OnPlayerLeftRoom, next frame.</summary>
        internal static void leave(Player player) {
            var left = room;
            if (left == null || player == local || !left.Players.ContainsValue(player)) throw new ArgumentException("Only another player of the client's room can leave it.");
            bool wasMaster = left.masterClient == player;
            left.Players.Remove(player.actorNumber);
            if (wasMaster) raise(() => room == left, cb => cb.OnMasterClientSwitched(left.masterClient));
            raise(() => room == left, cb => cb.OnPlayerLeftRoom(player));
            roomsChanged();
        }
    }
}
