// Stand-in for PUN's component types: PhotonView (ownership and RPCs), MonoBehaviourPun,
// MonoBehaviourPunCallbacks (the callbacks the cloud stand-in delivers, one frame after the event),
// PhotonRigidbodyView (its settings only: with one client there is no one to sync to), the
// PunRPC attribute, RpcTarget and PunLogLevel.
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun {
    public enum PunLogLevel { ErrorsOnly, Informational, Full }

    public enum RpcTarget { All, Others, MasterClient }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute { }

    public class PhotonView : MonoBehaviour {
        /// <summary>The owner, kept as PUN keeps it (a player who left still owns what was theirs); null for a scene object, which the master client controls.</summary>
        [NonSerialized] internal Player owner;

        public Player Owner => PhotonCloud.room == null ? null : owner ?? PhotonCloud.room.masterClient;

        public bool IsMine => owner == null ? PhotonNetwork.IsMasterClient : owner == PhotonNetwork.LocalPlayer;

        /// <summary>The one-client cloud grants the request at once: the local player owns the view.</summary>
        public void RequestOwnership() {
            if (PhotonCloud.room == null) { Debug.LogError("RequestOwnership needs a room."); return; }
            owner = PhotonNetwork.LocalPlayer;
        }

        /// <summary>All runs the [PunRPC] methods at once on this client; MasterClient too when this client is the master; Others reach no one (there is no other client).</summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters) {
            if (PhotonCloud.room == null)
                Debug.LogWarningFormat("RPC '{0}' called outside a room: it runs on this client only, if at all.", methodName);
            parameters ??= new object[0];
            bool local = target == RpcTarget.All || target == RpcTarget.MasterClient && PhotonNetwork.IsMasterClient;
            if (local) execute(methodName, parameters);
        }

        void execute(string methodName, object[] args) {
            int found = 0;
            foreach (var c in gameObject.components.ToArray()) {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                foreach (var m in rpcMethods(c.GetType(), methodName)) {
                    if (!fits(m.GetParameters(), args)) continue;
                    found++;
                    try { m.Invoke(c, args); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                    break;
                }
            }
            if (found == 0)
                Debug.LogError("RPC method '" + methodName + "' with " + args.Length + " parameter(s) not found on object '" + name + "': mark it [PunRPC].");
        }

        static readonly Dictionary<(Type, string), List<MethodInfo>> rpcCache = new Dictionary<(Type, string), List<MethodInfo>>();
        static List<MethodInfo> rpcMethods(Type type, string name) {
            if (rpcCache.TryGetValue((type, name), out var list)) return list;
            list = new List<MethodInfo>();
            var seen = new HashSet<MethodInfo>();
            // most derived first, so an override is kept and the method it overrides is not called twice
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && Attribute.IsDefined(m, typeof(PunRPC), true) && seen.Add(m.GetBaseDefinition())) list.Add(m);
            return rpcCache[(type, name)] = list;
        }

        static bool fits(ParameterInfo[] ps, object[] args) {
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++) {
                var type = ps[i].ParameterType;
                if (args[i] == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(args[i])) return false;
            }
            return true;
        }
    }

    public class MonoBehaviourPun : MonoBehaviour {
        [NonSerialized] PhotonView view;
        /// <summary>The PhotonView on this object.</summary>
        public PhotonView photonView => view != null ? view : view = GetComponent<PhotonView>();
    }

    /// <summary>Every enabled one hears the cloud's callbacks; game classes override the ones they need.</summary>
    public class MonoBehaviourPunCallbacks : MonoBehaviourPun {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps) { }
        public virtual void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged) { }
    }

    public class PhotonRigidbodyView : MonoBehaviour {
        public bool m_TeleportEnabled;
        public float m_TeleportIfDistanceGreaterThan = 3f;
    }
}
