// Small helpers that build, in code, the objects that the game's scenes and prefabs hold in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Make {
    /// <summary>A plain object under parent (a scene root when parent is null).</summary>
    public static GameObject Go(string name, Transform parent = null, Vector3? position = null) {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (position.HasValue) go.transform.localPosition = position.Value;
        return go;
    }

    /// <summary>A UI object (with a RectTransform) under parent.</summary>
    public static GameObject Ui(string name, Transform parent) {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>Adds the game's component to go and fills its serialized references (see Fill).</summary>
    public static T Add<T>(GameObject go) where T : Component {
        var c = go.AddComponent<T>();
        Fill(c);
        return c;
    }

    /// <summary>A new object named name under parent carrying T, filled.</summary>
    public static T Add<T>(string name, Transform parent) where T : Component =>
        Add<T>(isUi(typeof(T)) ? Ui(name, parent) : Go(name, parent));

    /// <summary>A Text labelled with its content, as a screen shows it.</summary>
    public static Text Text(string name, Transform parent, string text = "") {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A Button named after what it shows, with that label, calling onClick.</summary>
    public static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null, string label = null) {
        var b = Ui(name, parent).AddComponent<Button>();
        Text(name, b.transform, label ?? name);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>A CanvasGroup panel at the given alpha.</summary>
    public static CanvasGroup Panel(string name, Transform parent, float alpha = 1) {
        var g = Ui(name, parent).AddComponent<CanvasGroup>();
        g.alpha = alpha;
        return g;
    }

    /// <summary>A panel faded out and closed to input, as CanvasGroupHelper.turnOff leaves it.</summary>
    public static CanvasGroup Hidden(string name, Transform parent) {
        var group = Panel(name, parent, 0);
        group.interactable = group.blocksRaycasts = false;
        return group;
    }

    /// <summary>A Text showing its term's translation.</summary>
    public static Text Label(string name, Transform parent, string term) {
        var text = Text(name, parent);
        text.gameObject.AddComponent<I2.Loc.Localize>().Term = term;
        return text;
    }

    /// <summary>A Button whose label shows its term's translation.</summary>
    public static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick, string label, string term) {
        var b = Button(name, parent, onClick, label);
        b.transform.Find(name).gameObject.AddComponent<I2.Loc.Localize>().Term = term;
        return b;
    }

    public static TMPro.TextMeshProUGUI Tmp(string name, Transform parent, string text = "") {
        var t = Ui(name, parent).AddComponent<TMPro.TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// The bus colour picker (the garage's and the lobby's): a Color button filled with the colour
    /// opens Red, Green and Blue sliders on it; a channel's slider sets that channel of the fill,
    /// then onChange hears the colour. Returns the fill, the image that holds the chosen colour.
    /// </summary>
    public static Image ColorPicker(Transform parent, bool isMultiplayerLobby, Action<Color> onChange) {
        var picker = Ui("ColorPicker", parent).AddComponent<PlayerColorPickerUI>();
        picker.isMultiplayerLobby = isMultiplayerLobby;
        picker.fillButton = Button("Color", picker.transform);
        var color = picker.fillButton.gameObject.AddComponent<Image>();
        picker.colorPickerOverlay = Hidden("ColorOverlay", picker.transform);
        picker.colorPickerArea = Hidden("ColorArea", picker.transform);
        ((RectTransform)picker.colorPickerArea.transform).sizeDelta = new Vector2(300, 300);
        for (int i = 0; i < 3; i++) {
            int channel = i;
            var slider = Ui(new[] { "Red", "Green", "Blue" }[i], picker.colorPickerArea.transform).AddComponent<Slider>();
            picker.fillButton.onClick.AddListener(() => slider.value = channel == 0 ? color.color.r : channel == 1 ? color.color.g : color.color.b);
            slider.onValueChanged.AddListener(v => {
                var c = color.color;
                color.color = new Color(channel == 0 ? v : c.r, channel == 1 ? v : c.g, channel == 2 ? v : c.b, c.a);
                onChange(color.color);
            });
        }
        return color;
    }

    /// <summary>A silent clip standing for a sound the game plays.</summary>
    public static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    /// <summary>An AudioSource under parent with a silent clip.</summary>
    public static AudioSource Sound(string name, Transform parent) {
        var source = Go(name, parent).AddComponent<AudioSource>();
        source.clip = Clip(name);
        source.playOnAwake = false;
        return source;
    }

    /// <summary>A prefab: an object kept under the inactive asset holder, copied by Instantiate.</summary>
    public static GameObject Prefab(string name) => Go(name, StandIn.Engine.Assets);

    public static T Asset<T>(string name = null) where T : ScriptableObject {
        var so = ScriptableObject.CreateInstance<T>();
        if (name != null) so.name = name;
        return so;
    }

    /// <summary>
    /// Fills each serialized reference of c that is still empty with a plain child object named
    /// after the field and carrying the field's component (a blank placeholder), and the children's
    /// own references in turn. References to a type already being filled point at that object.
    /// </summary>
    public static void Fill(Component c) => fill(c, new List<Component> { c });

    static void fill(Component c, List<Component> chain) {
        foreach (var f in fields(c.GetType())) {
            var type = f.FieldType;
            if (f.GetValue(c) is Object existing && existing != null) continue;
            object value;
            if (type == typeof(UnityEngine.EventSystems.EventSystem)) {
                value = Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
                if (value == null) continue;
            } else if (type == typeof(AudioClip)) {
                value = Clip(f.Name);
            } else if (type == typeof(Sprite)) {
                value = StandIn.Blank.Sprite(f.Name);
            } else if (type == typeof(Material)) {
                value = new Material(Shader.Find("Standard"));
            } else if (type == typeof(UnityEngine.Audio.AudioMixer)) {
                value = StandIn.Blank.AudioMixer(f.Name);
            } else if (type == typeof(AudioSource)) {
                value = Sound(f.Name, c.transform);
            } else if (type == typeof(GameObject)) {
                value = (isUi(c.GetType()) ? Ui(f.Name, c.transform) : Go(f.Name, c.transform));
            } else if (typeof(ScriptableObject).IsAssignableFrom(type)) {
                if (type.IsAbstract) continue;
                value = ScriptableObject.CreateInstance(type);
            } else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) {
                var up = chain.FirstOrDefault(type.IsInstanceOfType);
                if (up != null) { value = up; }
                else if (type == typeof(Transform)) { value = Go(f.Name, c.transform).transform; }
                else if (type == typeof(RectTransform)) { value = Ui(f.Name, c.transform).transform; }
                else {
                    var child = (isUi(type) || isUi(c.GetType()) ? Ui(f.Name, c.transform) : Go(f.Name, c.transform)).AddComponent(type);
                    if (type.Assembly == typeof(GameMaster).Assembly) fill(child, new List<Component>(chain) { child });
                    value = child;
                }
            } else continue;
            f.SetValue(c, value);
        }
    }

    static IEnumerable<FieldInfo> fields(Type type) {
        for (var t = type; t != null && t.Assembly == typeof(GameMaster).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && typeof(Object).IsAssignableFrom(f.FieldType))
                    yield return f;
    }

    static bool isUi(Type t) =>
        typeof(UnityEngine.UI.Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t) ||
        t == typeof(CanvasGroup) || t.GetFields().Any(f => typeof(Graphic).IsAssignableFrom(f.FieldType) || typeof(Selectable).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(CanvasGroup));
}
