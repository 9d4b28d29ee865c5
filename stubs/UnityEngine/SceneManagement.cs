// Stand-in for Unity's SceneManagement: the start registers each scene by name with the code that
// builds its objects; LoadScene destroys every object not kept with DontDestroyOnLoad, builds the
// named scene and raises sceneLoaded.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    public struct Scene {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static string pending;
        static (AsyncOperation op, string name) pendingAsync;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void register(string name, Action build) {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }

        public static Scene GetActiveScene() => active;

        /// <summary>Loads at the end of the current frame, as Unity loads in the next frame; at once between frames.</summary>
        public static void LoadScene(string sceneName) {
            if (scenes.FindIndex(s => s.name == sceneName) < 0)
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
            pending = sceneName;
            if (!Engine.InFrame) loadPending();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) {
            var op = new AsyncOperation { progress = 0.9f };
            pendingAsync = (op, sceneName);
            return op;
        }

        internal static void loadPending() {
            if (pendingAsync.op != null && pendingAsync.op.allowSceneActivation) {
                pending = pendingAsync.name;
                pendingAsync.op.done = true;
                pendingAsync = (null, null);
            }
            if (pending == null) return;
            string name = pending;
            pending = null;
            int index = scenes.FindIndex(s => s.name == name);
            Engine.unloadScene();
            active = new Scene { name = name, buildIndex = index };
            Engine.currentScene = index;
            Engine.Build(scenes[index].build);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void reset() {
            pending = null;
            pendingAsync = (null, null);
            active = new Scene { name = "", buildIndex = -1 };
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine {
    public class AsyncOperation : YieldInstruction {
        internal bool done;
        public bool isDone => done;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
