// Stand-in for Rewired's UserDataStore (Rewired.Data): the base of a component that saves and loads
// the players' maps. The one on the "Rewired Input Manager" object is the store in use
// (ReInput.userDataStore), kept through scene loads with that object as Rewired keeps its input
// manager: when it wakes it registers itself and Rewired calls its OnInitialize and
// Load; controller connections call its OnControllerConnected / OnControllerDisconnected.
// Also the namespaces the game imports that hold nothing it uses (Rewired.Utils,
// Rewired.Utils.Interfaces, Rewired.UI.ControlMapper): one internal placeholder each.
using UnityEngine;

namespace Rewired.Data {
    public abstract class UserDataStore : MonoBehaviour {
        public abstract void Save();
        public abstract void SaveControllerData(int playerId, ControllerType controllerType, int controllerId);
        public abstract void SaveControllerData(ControllerType controllerType, int controllerId);
        public abstract void SavePlayerData(int playerId);
        public abstract void SaveInputBehavior(int playerId, int behaviorId);
        public abstract void Load();
        public abstract void LoadControllerData(int playerId, ControllerType controllerType, int controllerId);
        public abstract void LoadControllerData(ControllerType controllerType, int controllerId);
        public abstract void LoadPlayerData(int playerId);
        public abstract void LoadInputBehavior(int playerId, int behaviorId);
        protected abstract void OnInitialize();
        protected abstract void OnControllerConnected(ControllerStatusChangedEventArgs args);
        protected abstract void OnControllerDisconnected(ControllerStatusChangedEventArgs args);

        // Rewired's input manager, whose object holds the store, keeps that object through scene loads.
        void Awake() { DontDestroyOnLoad(gameObject); ReInput.register(this); }
        void OnDestroy() => ReInput.unregister(this);

        internal void initialize() { OnInitialize(); Load(); }
        internal void connected(ControllerStatusChangedEventArgs args) => OnControllerConnected(args);
        internal void disconnected(ControllerStatusChangedEventArgs args) => OnControllerDisconnected(args);
    }
}

namespace Rewired.Utils {
    // Placeholder: the game imports this namespace but uses nothing from it.
    internal static class Placeholder { }
}

namespace Rewired.Utils.Interfaces {
    // Placeholder: the game imports this namespace but uses nothing from it.
    internal static class Placeholder { }
}

namespace Rewired.UI.ControlMapper {
    // Placeholder: the game imports this namespace but uses nothing from it.
    internal static class Placeholder { }
}
