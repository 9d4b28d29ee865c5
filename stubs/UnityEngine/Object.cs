// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and
// ScriptableObject. Objects live in StandIn.Engine's lists; the lifecycle messages (Awake, OnEnable,
// Start, Update, ...) are called by name through reflection, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine {
    public class Object {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool isAsset;
        private string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        static bool isNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) {
            bool an = isNull(a), bn = isNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !isNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => Engine.destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) {
            var go = target is Component c ? c.gameObject : target as GameObject;
            if (go) go.transform.root.gameObject.scene = Engine.DontDestroyOnLoadScene;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object {
            var found = new List<T>();
            foreach (var go in Engine.gameObjects.ToArray()) {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T t) found.Add(t);
                foreach (var c in go.components) if (c is T tc && !c.destroyed) found.Add(tc);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => Engine.instantiate(original, null, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.instantiate(original, null, null, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            Engine.instantiate(original, null, null, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.instantiate(original, position, rotation, null, true);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Engine.instantiate(original, position, rotation, parent, true);
    }

    public sealed class GameObject : Object {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal int scene;
        private bool _active = true;
        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) {
            this.name = name;
            scene = Engine.currentScene;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.gameObjects.Add(this);
            foreach (var type in components) if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (was && !activeInHierarchy) Engine.deactivate(this);
            else if (!was && activeInHierarchy) Engine.activate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.activate(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var found = new List<T>();
            collect(transform, includeInactive, found);
            return found.ToArray();
        }
        static void collect<T>(Transform t, bool includeInactive, List<T> found) {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
            foreach (var child in t.children.ToArray()) collect(child, includeInactive, found);
        }

        public static GameObject FindWithTag(string tag) =>
            Engine.gameObjects.FirstOrDefault(go => !go.destroyed && go.tag == tag && go.activeInHierarchy);
    }

    public class Component : Object {
        [NonSerialized] internal GameObject _gameObject;
        [NonSerialized] internal bool awoken, onEnabled, started;

        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Enabled as Unity sees it: the object is active and, for a Behaviour, enabled.</summary>
        internal virtual bool isLive => !destroyed && gameObject.activeInHierarchy;

        /// <summary>Sets an enabled flag, calling OnEnable or OnDisable as the change makes it live or not.</summary>
        internal void setEnabled(ref bool field, bool value) {
            if (field == value) return;
            field = value;
            if (awoken && gameObject.activeInHierarchy) {
                if (value) Engine.enable(this); else Engine.disable(this);
            }
        }
    }

    public class Behaviour : Component {
        private bool _enabled = true;
        public bool enabled { get => _enabled; set => setEnabled(ref _enabled, value); }
        internal override bool isLive => base.isLive && _enabled;
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.findMethod(GetType(), methodName).Invoke(this, null));
        public void StopCoroutine(IEnumerator routine) => Engine.stopCoroutines(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) => Engine.stopCoroutines(this, c => c == routine);
        public void StopAllCoroutines() => Engine.stopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => Engine.invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object {
        public static ScriptableObject CreateInstance(Type type) {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            return so;
        }
    public static T CreateInstance<T>() where T : ScriptableObject {
            var so = (T)Activator.CreateInstance(typeof(T), true);
            so.name = typeof(T).Name;
            return so;
        }
    }
}
