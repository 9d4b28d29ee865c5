// Stand-in for Unity's Screen, Resolution, FullScreenMode and QualitySettings: a virtual display
// with a fixed list of supported resolutions (some sizes at two refresh rates, as a real monitor
// lists them), a current size and window mode that SetResolution and fullScreen change, and a
// list of quality levels with the current one; and Cursor, the mouse pointer's visibility and lock
// (called by the game's Helpers.CursorHelper). Nothing is drawn.
using System;
using StandIn;

namespace UnityEngine {
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public struct Resolution {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen {
        static readonly Resolution[] supported = {
            res(1280, 720, 60), res(1280, 720, 144), res(1920, 1080, 60), res(1920, 1080, 144), res(2560, 1440, 60),
        };
        static Resolution res(int w, int h, int hz) => new Resolution { width = w, height = h, refreshRate = hz };

        static Screen() { Engine.Resetting += reset; }
        static void reset() { width = 1920; height = 1080; fullScreenMode = FullScreenMode.FullScreenWindow; }

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        /// <summary>True in a full-screen mode; setting it true picks the borderless full-screen window, false a window.</summary>
        public static bool fullScreen {
            get => fullScreenMode == FullScreenMode.ExclusiveFullScreen || fullScreenMode == FullScreenMode.FullScreenWindow;
            set {
                if (value == fullScreen) return;
                fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
            }
        }

        /// <summary>The supported resolutions, smallest first, as Unity lists them.</summary>
        public static Resolution[] resolutions => (Resolution[])supported.Clone();

        public static void SetResolution(int width, int height, bool fullscreen) {
            setSize(width, height);
            Screen.fullScreen = fullscreen;
        }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode) {
            setSize(width, height);
            fullScreenMode = fullscreenMode;
        }

        static void setSize(int w, int h) {
            if (w <= 0 || h <= 0) throw new ArgumentException("Resolution must be positive: " + w + "x" + h);
            width = w; height = h;
        }
    }

    public static class QualitySettings {
        static readonly string[] levels = { "Low", "Medium", "High", "Ultra" };
        static int current = levels.Length - 1;
        static QualitySettings() { Engine.Resetting += () => current = levels.Length - 1; }

        public static string[] names => (string[])levels.Clone();

        /// <summary>Sets the quality level by index; an index out of range is ignored, as Unity does.</summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) {
            if (index < 0 || index >= levels.Length) {
                Debug.LogError("SetQualityLevel: index " + index + " is out of range");
                return;
            }
            current = index;
        }

        public static int GetQualityLevel() => current;
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor {
        static Cursor() { Engine.Resetting += () => { visible = true; lockState = CursorLockMode.None; }; }
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;
    }
}
