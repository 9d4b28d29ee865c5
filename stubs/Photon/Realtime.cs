// Stand-in for Photon Realtime's room and player types: Player, RoomInfo (a room as the lobby
// lists it), Room (the room the client is in), RoomOptions and DisconnectCause. The rooms live in
// the in-process cloud (PhotonCloud.cs); property changes are merged at once and announced to the
// callbacks on the next frame.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace Photon.Realtime {
    public enum DisconnectCause {
        None, ExceptionOnConnect, Exception, ServerTimeout, ClientTimeout, DisconnectByServerLogic,
        DisconnectByServerReasonUnknown, InvalidAuthentication, CustomAuthenticationFailed, MaxCcuReached,
        InvalidRegion, OperationNotAllowedInCurrentState, DisconnectByClientLogic
    }

    public class Player {
        internal int actorNumber = -1;
        public string NickName { get; set; } = "";
        public string UserId { get; internal set; }
        public Hashtable CustomProperties { get; internal set; } = new Hashtable();

        internal Player(string nickName, string userId) { NickName = nickName; UserId = userId; }

        /// <summary>Merges the properties (a null value removes a key); in a room, every callback hears of it next frame.</summary>
        public bool SetCustomProperties(Hashtable propertiesToSet) {
            if (propertiesToSet == null) return false;
            var changed = PhotonCloud.merge(CustomProperties, propertiesToSet);
            var room = PhotonCloud.room;
            if (room != null && room.Players.ContainsValue(this))
                PhotonCloud.raise(() => PhotonCloud.room == room && room.Players.ContainsValue(this),
                    cb => cb.OnPlayerPropertiesUpdate(this, changed));
            return true;
        }

        public override string ToString() => "#" + actorNumber.ToString("00") + " '" + NickName + "'";
    }

    public class RoomInfo {
        /// <summary>Set in a lobby update for a room that is no longer listed (gone, full, closed or hidden).</summary>
        public bool RemovedFromList;
        internal string name;
        internal bool isOpen = true, isVisible = true;
        internal byte maxPlayers;
        internal int playerCount;
        internal Hashtable customProperties = new Hashtable();

        internal RoomInfo(string name) { this.name = name; }

        public Hashtable CustomProperties => customProperties;
        public string Name => name;
        public bool IsOpen => isOpen;
        public byte MaxPlayers => maxPlayers;
        public virtual int PlayerCount => playerCount;

        public override string ToString() => "Room: '" + name + "' " + (isVisible ? "visible" : "hidden") + "," +
            (isOpen ? "open" : "closed") + " " + PlayerCount + "/" + maxPlayers + " players.";
    }

    public class Room : RoomInfo {
        internal string[] propertiesListedInLobby = new string[0];
        internal bool publishUserId, cleanupCacheOnLeave = true;
        internal int nextActorNumber = 1;

        internal Room(string name, RoomOptions options) : base(name) {
            options ??= new RoomOptions();
            isOpen = options.IsOpen;
            isVisible = options.IsVisible;
            maxPlayers = options.MaxPlayers;
            publishUserId = options.PublishUserId;
            cleanupCacheOnLeave = options.CleanupCacheOnLeave;
            if (options.CustomRoomProperties != null) PhotonCloud.merge(customProperties, options.CustomRoomProperties);
            if (options.CustomRoomPropertiesForLobby != null) propertiesListedInLobby = options.CustomRoomPropertiesForLobby.ToArray();
        }

        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
        public override int PlayerCount => Players.Count;
        public new bool IsOpen { get => isOpen; set { if (isOpen != value) { isOpen = value; PhotonCloud.roomsChanged(); } } }
        public bool IsVisible { get => isVisible; set { if (isVisible != value) { isVisible = value; PhotonCloud.roomsChanged(); } } }

        /// <summary>The player with the lowest actor number: the first one in the room who is still there.</summary>
        internal Player masterClient => Players.Count == 0 ? null : Players[Players.Keys.Min()];

        internal void add(Player player) {
            player.actorNumber = nextActorNumber++;
            Players[player.actorNumber] = player;
        }

        /// <summary>Merges the properties (a null value removes a key); every callback hears of it next frame.</summary>
        public bool SetCustomProperties(Hashtable propertiesToSet) {
            if (propertiesToSet == null) return false;
            var changed = PhotonCloud.merge(customProperties, propertiesToSet);
            PhotonCloud.raise(() => PhotonCloud.room == this, cb => cb.OnRoomPropertiesUpdate(changed));
            PhotonCloud.roomsChanged();
            return true;
        }

        /// <summary>The room as a lobby lists it: only the properties named for the lobby.</summary>
        internal RoomInfo listing() {
            var info = new RoomInfo(name) { isOpen = isOpen, isVisible = isVisible, maxPlayers = maxPlayers, playerCount = PlayerCount };
            foreach (var key in propertiesListedInLobby)
                if (customProperties.ContainsKey(key)) info.customProperties[key] = customProperties[key];
            return info;
        }
    }

    public class RoomOptions {
        public bool IsVisible = true;
        public bool IsOpen = true;
        /// <summary>0 for no limit.</summary>
        public byte MaxPlayers;
        public bool PublishUserId;
        public bool CleanupCacheOnLeave = true;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby = new string[0];
    }
}
