// Stand-in for the Unity player's loop, which the start (example/) and the tests drive: it holds
// every live object, calls the lifecycle messages in Unity's order, runs coroutines and Invoke
// timers, destroys objects at the end of the frame, clones objects for Instantiate and loads the
// scenes that the start registers. One frame is 1/60 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn {
    public static class Engine {
        public const float FrameTime = 1f / 60f;
        internal const int DontDestroyOnLoadScene = -1, AssetScene = -2;
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly List<(Object obj, float time)> toDestroy = new List<(Object, float)>();
        static readonly List<Component> pendingStart = new List<Component>();
        static List<object> suspended;
        internal static int currentScene;
        static Transform assets;
        static float fixedAccumulator;
        static bool silent;

        /// <summary>Set by Application.Quit; the start's loop ends when it is set.</summary>
        public static bool QuitRequested { get; set; }
        /// <summary>Raised after each fixed step's FixedUpdate: the physics step.</summary>
        public static event Action PhysicsStep;
        /// <summary>Raised at the start of every frame, before any script runs (input reads its keys here).</summary>
        public static event Action FrameStart;
        /// <summary>Raised by Reset, so that the other stand-ins drop their state.</summary>
        public static event Action Resetting;

        /// <summary>An inactive holder for prefabs: objects under it never run until they are copied.</summary>
        public static Transform Assets {
            get {
                if (assets == null) {
                    var holder = new GameObject("Assets") { isAsset = true, scene = AssetScene };
                    assets = holder.transform;
                }
                return assets;
            }
        }

        /// <summary>Registers a scene by name with the code that builds its objects; buildIndex is the order.</summary>
        public static void RegisterScene(string name, Action build) => SceneManager.register(name, build);

        /// <summary>The path of a file in the game's data folder (data/), copied beside the program.</summary>
        public static string DataFile(string name) => System.IO.Path.Combine(AppContext.BaseDirectory, "data", name);

        /// <summary>Runs build with Awake and OnEnable held back, then wakes what it made, as a scene load does.</summary>
        public static void Build(Action build) {
            bool outer = suspended == null;
            if (outer) suspended = new List<object>();
            try { build(); }
            finally {
                if (outer) {
                    var queue = suspended;
                    suspended = null;
                    foreach (var item in queue) {
                        if (item is GameObject go) activate(go); else activate((Component)item);
                    }
                }
            }
        }

        /// <summary>Runs frames for that many seconds of unscaled game time.</summary>
        public static void Run(float seconds) {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>True while a frame runs; a scene loaded then is loaded at the frame's end.</summary>
        public static bool InFrame { get; private set; }

        public static void Frame() {
            InFrame = true;
            FrameStart?.Invoke();
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            float delta = FrameTime * Time.timeScale;
            Time.time += delta;
            fixedAccumulator += delta;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f) {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                runStarts();
                send("FixedUpdate");
                PhysicsStep?.Invoke();
                resume(Coroutine.Wait.FixedUpdate);
            }
            Time.deltaTime = delta;
            runStarts();
            send("Update");
            runInvokes();
            resume(Coroutine.Wait.Frame);
            send("LateUpdate");
            destroyDue();
            resume(Coroutine.Wait.EndOfFrame);
            destroyDue();
            InFrame = false;
            SceneManager.loadPending();
            destroyDue();   // what the new scene destroyed in its Awake is gone before its first Start, as in Unity
        }

        /// <summary>Destroys every object, prefabs and kept objects too, and puts time back to zero.</summary>
        public static void Reset() {
            silent = true;
            foreach (var go in gameObjects.ToArray()) if (go.transform.parent == null) destroyNow(go);
            silent = false;
            gameObjects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear();
            toDestroy.Clear(); pendingStart.Clear();
            assets = null; suspended = null; fixedAccumulator = 0;
            Time.reset();
            QuitRequested = false;
            SceneManager.reset();
            Resetting?.Invoke();
        }

        // ---- lifecycle ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo findMethod(Type type, string name) {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message method by name, private ones included, if the component has it.</summary>
        public static object SendMessage(Component c, string message, params object[] args) {
            var m = findMethod(c.GetType(), message);
            if (m == null) return null;
            var ps = m.GetParameters();
            try {
                var result = m.Invoke(c, ps.Length == 0 ? null : args.Take(ps.Length).ToArray());
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
                return result;
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void send(string message) {
            foreach (var c in components.ToArray()) {
                if (c.started && c.isLive) SendMessage(c, message);
            }
        }

        internal static void activate(GameObject go) {
            if (suspended != null) { suspended.Add(go); return; }
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) activate(c);
            foreach (var child in go.transform.children.ToArray()) activate(child.gameObject);
        }

        internal static void activate(Component c) {
            if (suspended != null) { suspended.Add(c); return; }
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!components.Contains(c)) components.Add(c);
            if (!c.awoken) {
                c.awoken = true;
                SendMessage(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            if (c.isLive) enable(c);
        }

        internal static void enable(Component c) {
            if (c.onEnabled) return;
            c.onEnabled = true;
            SendMessage(c, "OnEnable");
            if (!c.started && !pendingStart.Contains(c)) pendingStart.Add(c);
        }

        internal static void disable(Component c) {
            if (!c.onEnabled) return;
            c.onEnabled = false;
            SendMessage(c, "OnDisable");
        }

        internal static void deactivate(GameObject go) {
            foreach (var child in go.transform.children.ToArray()) deactivate(child.gameObject);
            foreach (var c in go.components.ToArray()) disable(c);
            coroutines.RemoveAll(r => r.owner.gameObject == go);
        }

        static void runStarts() {
            while (pendingStart.Count > 0) {
                var ready = pendingStart.Where(c => !c.destroyed && c.isLive).ToList();
                pendingStart.RemoveAll(c => c.destroyed || c.isLive);
                if (ready.Count == 0) return;
                foreach (var c in ready) {
                    if (c.started) continue;
                    c.started = true;
                    SendMessage(c, "Start");
                }
            }
        }

        // ---- destruction ----

        internal static void destroy(Object obj, float t) {
            if (obj == null) return;
            toDestroy.Add((obj, Time.time + t));
        }

        static void destroyDue() {
            var due = toDestroy.Where(d => d.time <= Time.time).ToList();
            toDestroy.RemoveAll(d => d.time <= Time.time);
            foreach (var d in due) destroyNow(d.obj);
        }

        internal static void destroyNow(Object obj) {
            if (obj == null) return;
            if (obj is Transform tr) obj = tr.gameObject;
            if (obj is GameObject go) {
                foreach (var child in go.transform.children.ToArray()) destroyNow(child.gameObject);
                // as in Unity, every script hears OnDisable and OnDestroy while its siblings are still on the object
                var all = go.components.Where(c => !(c is Transform)).Reverse().ToArray();
                foreach (var c in all) farewell(c);
                foreach (var c in all) remove(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = go.transform.destroyed = true;
                gameObjects.Remove(go);
            } else if (obj is Component c) {
                farewell(c);
                remove(c);
            } else {
                obj.destroyed = true;
            }
        }

        static void farewell(Component c) {
            if (c.destroyed) return;
            if (!silent && c.gameObject.activeInHierarchy) disable(c);
            if (!silent && c.awoken) SendMessage(c, "OnDestroy");
        }

        static void remove(Component c) {
            c.destroyed = true;
            components.Remove(c);
            c.gameObject.components.Remove(c);
            coroutines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }

        /// <summary>Destroys the objects of the scene being left: all but kept ones and prefabs.</summary>
        internal static void unloadScene() {
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null && go.scene >= 0) destroyNow(go);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (owner.destroyed) throw new InvalidOperationException("The object of type '" + owner.GetType().Name + "' has been destroyed but you are still trying to access it.");
            var co = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            co.step();
            return co;
        }

        internal static void stopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
            foreach (var co in coroutines.Where(c => c.owner == owner && which(c)).ToArray()) {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void resume(Coroutine.Wait wait) {
            foreach (var co in coroutines.ToArray()) {
                if (!co.done && co.wait == wait && (wait != Coroutine.Wait.Frame || co.stepFrame < Time.frameCount) && co.ready()) co.step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal class InvokeTimer {
            public MonoBehaviour owner; public string method; public float time; public float repeat;
        }

        internal static void invoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new InvokeTimer { owner = owner, method = method, time = Time.time + time, repeat = repeat });

        static void runInvokes() {
            foreach (var i in invokes.ToArray()) {
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat < 0) invokes.Remove(i); else i.time += Math.Max(i.repeat, FrameTime);
                if (!i.owner.destroyed) SendMessage(i.owner, i.method);
            }
        }

        // ---- Instantiate ----

        internal static T instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays) where T : Object {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component)) {
                var copy = (T)Activator.CreateInstance(original.GetType(), true);
                copyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            Build(() => {
                int scene = currentScene;
                clone = cloneHierarchy(source, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) copyFields(from, (Component)pair.Value, map);
                clone.name = source.name + "(Clone)";
                clone.transform.SetParent(parent, false);
                if (parent == null) clone.scene = scene;
                if (position.HasValue) {
                    clone.transform.position = position.Value;
                    clone.transform.rotation = rotation.Value;
                } else if (parent != null && worldPositionStays) {
                    clone.transform.position = source.transform.position;
                    clone.transform.rotation = source.transform.rotation;
                }
            });
            return original is GameObject ? (T)(Object)clone : (T)map[original];
        }

        static GameObject cloneHierarchy(GameObject source, Dictionary<object, object> map) {
            var types = source.components.Where(c => !(c is Transform)).ToList();
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = source.tag; go.layer = source.layer;
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go; map[source.transform] = go.transform;
            copyFields(source.transform, go.transform, map);
            foreach (var c in types) {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                if (c is Behaviour b && !b.enabled) ((Behaviour)copy).enabled = false;
                map[c] = copy;
            }
            foreach (var child in source.transform.children) {
                var childCopy = cloneHierarchy(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            // components are woken by Build once the whole copy is made
            foreach (var c in types) activate((Component)map[c]);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly standIns = typeof(Engine).Assembly;

        /// <summary>
        /// The fields Unity serializes: public ones and [SerializeField] ones of the game's classes;
        /// of the stand-ins' own classes every field but [NonSerialized] ones, as Unity copies an
        /// engine component whole.
        /// </summary>
        static FieldInfo[] fieldsOf(Type type) {
            if (serializedFields.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType) {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsNotSerialized || f.IsLiteral) continue;
                    if (t.Assembly == standIns || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && serializable(f.FieldType)) list.Add(f);
                }
            }
            return serializedFields[type] = list.ToArray();
        }

        static bool serializable(Type t) {
            if (t.IsArray) return serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
                   t.IsValueType || !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void copyFields(object from, object to, Dictionary<object, object> map) {
            foreach (var f in fieldsOf(from.GetType())) {
                f.SetValue(to, copyValue(f.GetValue(from), map));
            }
        }

        static object copyValue(object v, Dictionary<object, object> map) {
            switch (v) {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Delegate d: return retarget(d, map);
                case Array a: {
                    var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(copyValue(a.GetValue(i), map), i);
                    return copy;
                }
                case IList list when v.GetType().IsGenericType: {
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) copy.Add(copyValue(item, map));
                    return copy;
                }
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType) return v;
            if (type.Assembly == standIns || type.IsSerializable && !type.FullName.StartsWith("System.")) {
                var copy = Activator.CreateInstance(type, true);
                copyFields(v, copy, map);
                return copy;
            }
            return v;
        }

        static Delegate retarget(Delegate d, Dictionary<object, object> map) {
            Delegate result = null;
            foreach (var single in d.GetInvocationList()) {
                var target = single.Target != null && map.TryGetValue(single.Target, out var t) ? t : single.Target;
                result = Delegate.Combine(result, target == single.Target ? single : Delegate.CreateDelegate(single.GetType(), target, single.Method));
            }
            return result;
        }
    }
}

namespace UnityEngine {
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal enum Wait { FixedUpdate, Frame, EndOfFrame }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait = Wait.Frame;
        Func<bool> until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner; root = routine; stack.Push(routine);
        }

        internal bool ready() => until == null || until();

        /// <summary>Runs the routine to its next yield and works out what that yield waits for.</summary>
        internal int stepFrame;

        internal void step() {
            until = null; wait = Wait.Frame; stepFrame = Time.frameCount;
            while (stack.Count > 0) {
                bool more;
                try { more = stack.Peek().MoveNext(); } catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = stack.Peek().Current;
                switch (y) {
                    case null: return;
                    case WaitForSeconds w: { float end = Time.time + w.seconds; until = () => Time.time >= end; return; }
                    case WaitForEndOfFrame _: wait = Wait.EndOfFrame; return;
                    case WaitForFixedUpdate _: wait = Wait.FixedUpdate; return;
                    case Coroutine c: until = () => c.done; return;
                    case AsyncOperation op: until = () => op.isDone; return;
                    case IEnumerator nested: stack.Push(nested); continue;
                    default: return;
                }
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction {
        readonly float end;
        public WaitForSecondsRealtime(float time) { end = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < end;
    }

    public sealed class WaitUntil : CustomYieldInstruction {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public static class Time {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; } = StandIn.Engine.FrameTime;
        public static float unscaledDeltaTime { get; internal set; } = StandIn.Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        internal static void reset() {
            time = unscaledTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f;
            deltaTime = unscaledDeltaTime = StandIn.Engine.FrameTime;
        }
    }
}
