// Stand-in for Steamworks.NET, the Steam client's API: the persona name comes from a setting
// (StandIn.Steam.PersonaName), the Steam id is fixed, achievements are kept in a file in the save
// folder and printed the first time each is set, screenshots are blank PNG files, and callbacks
// registered with Callback<T>.Create are answered at the start of the next frame, as
// SteamAPI.RunCallbacks would.
using System;
using System.Collections.Generic;
using System.IO;
using StandIn;

namespace Steamworks {
    public struct CSteamID : IEquatable<CSteamID> {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public bool Equals(CSteamID other) => m_SteamID == other.m_SteamID;
        public override bool Equals(object obj) => obj is CSteamID other && Equals(other);
        public override int GetHashCode() => m_SteamID.GetHashCode();
        public static bool operator ==(CSteamID a, CSteamID b) => a.m_SteamID == b.m_SteamID;
        public static bool operator !=(CSteamID a, CSteamID b) => !(a == b);
        public override string ToString() => m_SteamID.ToString();
    }

    public struct GameOverlayActivated_t {
        /// <summary>1 when the overlay opens, 0 when it closes.</summary>
        public byte m_bActive;
    }
    public struct ScreenshotReady_t { }
    public struct UserStatsReceived_t { }

    public sealed class Callback<T> where T : struct {
        public delegate void DispatchDelegate(T param);
        readonly DispatchDelegate func;
        Callback(DispatchDelegate func) { this.func = func; }

        /// <summary>Registers the handler; it hears every T that the client raises from now on.</summary>
        public static Callback<T> Create(DispatchDelegate func) {
            var callback = new Callback<T>(func);
            SteamState.handlers.Add((typeof(T), value => callback.func((T)value)));
            return callback;
        }
    }

    internal static class SteamState {
        internal static readonly List<(Type type, Action<object> handle)> handlers = new List<(Type, Action<object>)>();
        static HashSet<string> unlocked;
        /// <summary>The user's achievements, read from the save folder when first needed after a start.</summary>
        internal static HashSet<string> achievements => unlocked ??= File.Exists(achievementsFile) ? new HashSet<string>(File.ReadAllLines(achievementsFile)) : new HashSet<string>();
        internal static string achievementsFile => Path.Combine(UnityEngine.Application.persistentDataPath, "steam-achievements.txt");
        static readonly List<object> pending = new List<object>();
        static int screenshots;

        static SteamState() {
            Engine.FrameStart += runCallbacks;
            Engine.Resetting += () => { handlers.Clear(); unlocked = null; pending.Clear(); screenshots = 0; };
        }

        /// <summary>Raises the callback next frame.</summary>
        internal static void raise<T>(T value) where T : struct => pending.Add(value);

        static void runCallbacks() {
            if (pending.Count == 0) return;
            var due = pending.ToArray();
            pending.Clear();
            foreach (var value in due)
                foreach (var (type, handle) in handlers.ToArray()) {
                    if (type != value.GetType()) continue;
                    try { handle(value); } catch (Exception e) { UnityEngine.Debug.LogException(e); }
                }
        }

        internal static string nextScreenshotName() => DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + ++screenshots + ".png";
    }

    public static class SteamFriends {
        public static string GetPersonaName() => StandIn.Steam.PersonaName;
    }

    public static class SteamUser {
        /// <summary>The one signed-in user's fixed id.</summary>
        public static CSteamID GetSteamID() => new CSteamID(76561197960265729UL);
    }

    public static class SteamUserStats {
        /// <summary>Answers with UserStatsReceived_t next frame.</summary>
        public static bool RequestCurrentStats() {
            SteamState.raise(new UserStatsReceived_t());
            return true;
        }

        /// <summary>Unlocks the achievement; the first time, keeps it in the save folder and prints "achievement: NAME".</summary>
        public static bool SetAchievement(string pchName) {
            if (string.IsNullOrEmpty(pchName)) return false;
            if (SteamState.achievements.Add(pchName)) {
                File.AppendAllText(SteamState.achievementsFile, pchName + "\n");
                Console.WriteLine("achievement: " + pchName);
            }
            return true;
        }

        public static bool StoreStats() => true;
    }

    public static class SteamScreenshots {
        /// <summary>Writes a blank PNG into the screenshots folder of the save folder and raises ScreenshotReady_t next frame.</summary>
        public static void TriggerScreenshot() {
            string folder = Path.Combine(UnityEngine.Application.persistentDataPath, "screenshots");
            Directory.CreateDirectory(folder);
            UnityEngine.ScreenCapture.CaptureScreenshot(Path.Combine(folder, SteamState.nextScreenshotName()));
            SteamState.raise(new ScreenshotReady_t());
        }
    }
}
