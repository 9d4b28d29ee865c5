// Stand-in for the player's hands on the UI (the mouse and the submit key as Unity's input module
// turns them into UI events), and for reading what the screen shows. The start and the tests use it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace StandIn {
    /// <summary>The UI events an EventTrigger entry can be bound to (AddTrigger).</summary>
    public enum UIEvent { PointerEnter, PointerExit, PointerDown, Select, Deselect, Submit }

    public static class Widgets {
        static GameObject hovered;
        static Widgets() { Engine.Resetting += () => hovered = null; }

        /// <summary>A player's click: pointer enter (exit on the one left), pointer down, selection, then onClick.</summary>
        public static bool Click(GameObject go) {
            if (!usable(go)) return false;
            var es = EventSystem.current;
            hover(go, es);
            bool handled = ExecuteEvents.Execute<IPointerDownHandler>(go, h => h.OnPointerDown(new PointerEventData(es)));
            var selectable = go.GetComponent<Selectable>();
            if (selectable != null && selectable.isLive && selectable.isInteractable()) {
                if (es != null && !es.alreadySelecting) es.SetSelectedGameObject(go, new PointerEventData(es));
                handled = true;
            }
            var button = go.GetComponent<Button>();
            // the input module sends the click through ExecuteEvents, which logs a listener's exception
            if (button != null) {
                try { handled |= button.press(); } catch (Exception e) { Debug.LogException(e); handled = true; }
            }
            else if (!handled) handled = ExecuteEvents.Execute<ISubmitHandler>(go, h => h.OnSubmit(new BaseEventData(es)));
            return handled;
        }

        /// <summary>Selects the object in the current EventSystem, as navigating to it does.</summary>
        public static bool Select(GameObject go) {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting || !usable(go)) return false;
            es.SetSelectedGameObject(go);
            return es.currentSelectedGameObject == go;
        }

        /// <summary>The submit key: sends OnSubmit to the current selection (a Button runs onClick).</summary>
        public static bool Submit() {
            var es = EventSystem.current;
            var go = es?.currentSelectedGameObject;
            if (!usable(go)) return false;
            return ExecuteEvents.Execute<ISubmitHandler>(go, h => h.OnSubmit(new BaseEventData(es)));
        }

        /// <summary>Sets a Slider's value, a Dropdown's index (or option text) or an InputField's text, as a player does.</summary>
        public static bool Set(GameObject go, string value) {
            if (!usable(go)) return false;
            var slider = go.GetComponent<Slider>();
            if (slider != null && slider.isInteractable()) {
                if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return false;
                slider.value = f;
                return true;
            }
            var dropdown = go.GetComponent<Dropdown>();
            if (dropdown != null && dropdown.isInteractable()) {
                if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index)) {
                    index = dropdown.options.FindIndex(o => string.Equals(o.text, value, StringComparison.OrdinalIgnoreCase));
                    if (index < 0) return false;
                }
                if (index < 0 || index >= dropdown.options.Count) return false;
                dropdown.value = index;
                return true;
            }
            var input = go.GetComponent<InputField>();
            if (input != null && input.isInteractable()) {
                input.text = value;
                return true;
            }
            return false;
        }

        /// <summary>Every non-empty Text, TMP_Text, InputField text and Dropdown caption that shows, and the sprite of each
        /// enabled Image that shows one as "[name]", in hierarchy order.</summary>
        public static IEnumerable<(string name, string text)> VisibleTexts() {
            var found = new List<(string, string)>();
            foreach (var root in Engine.gameObjects.Where(g => g.transform.parent == null).ToArray()) collectTexts(root.transform, found);
            return found;
        }

        static void collectTexts(Transform t, List<(string, string)> found) {
            var go = t.gameObject;
            if (go.destroyed || !go.activeInHierarchy || !CanvasGroup.visible(t)) return;
            foreach (var c in go.components) {
                if (!c.isLive) continue;
                string text = c switch {
                    Text x when x.color.a > 0f => x.text,
                    TMP_Text x when x.color.a > 0f => x.text,
                    InputField x => x.text,
                    Dropdown x => x.shownText,
                    Image x when x.color.a > 0f && x.sprite != null => "[" + x.sprite.name + "]",
                    _ => null
                };
                if (!string.IsNullOrEmpty(text)) found.Add((go.name, text));
            }
            foreach (var child in t.children.ToArray()) collectTexts(child, found);
        }

        /// <summary>The first active object of that name, preferring a visible one with a Selectable (Button, InputField, ...);
        /// "Row/Key1" names a Key1 under an object named Row; else a Selectable that shows that text (a copied
        /// option that the game leaves named "(Clone)").</summary>
        public static GameObject Find(string name) {
            if (string.IsNullOrEmpty(name)) return null;
            var found = best(go => named(go, name, (a, b) => a == b))
                ?? best(go => named(go, name, (a, b) => string.Equals(strip(a), strip(b), StringComparison.OrdinalIgnoreCase)));
            if (found != null && CanvasGroup.visible(found.transform)) return found;
            return best(go => go.GetComponent<Selectable>() != null && shows(go, name)) ?? found;
        }

        static bool shows(GameObject go, string text) {
            var found = new List<(string name, string text)>();
            collectTexts(go.transform, found);
            return found.Any(f => string.Equals(f.text.Trim(), text, StringComparison.OrdinalIgnoreCase));
        }

        static bool named(GameObject go, string path, Func<string, string, bool> same) {
            var parts = path.Split('/');
            var t = go.transform;
            if (!same(t.gameObject.name, parts[^1])) return false;
            for (int i = parts.Length - 2; i >= 0; i--) {
                do t = t.parent; while (t != null && !same(t.gameObject.name, parts[i]));
                if (t == null) return false;
            }
            return true;
        }

        /// <summary>Binds a callback to a UI event of the object, as an EventTrigger entry set in the editor does.</summary>
        public static void AddTrigger(GameObject go, UIEvent eventId, UnityAction callback) =>
            trigger(go).entry(eventId).callback.AddListener(callback);
        public static void AddTrigger(GameObject go, UIEvent eventId, UnityAction<BaseEventData> callback) =>
            trigger(go).entry(eventId).callbackWithData.AddListener(callback);

        static EventTrigger trigger(GameObject go) => go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();

        static string strip(string name) => name.EndsWith("(Clone)") ? name.Substring(0, name.Length - 7) : name;

        static GameObject best(Func<GameObject, bool> match) {
            var all = Engine.gameObjects.Where(go => !go.destroyed && go.activeInHierarchy && match(go)).ToList();
            return all.FirstOrDefault(go => go.GetComponent<Selectable>() != null && CanvasGroup.visible(go.transform))
                ?? all.FirstOrDefault(go => CanvasGroup.visible(go.transform))
                ?? all.FirstOrDefault();
        }

        // A player can reach it: active and not faded out by a CanvasGroup.
        static bool usable(GameObject go) => go != null && go.activeInHierarchy && CanvasGroup.visible(go.transform);

        // The pointer moves onto go: exit goes to the objects it leaves, enter to those it enters (up to their common parent).
        static void hover(GameObject go, EventSystem es) {
            var from = hovered != null ? chain(hovered.transform) : new List<Transform>();
            var to = chain(go.transform);
            foreach (var t in from.Where(t => !to.Contains(t))) ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(new PointerEventData(es)));
            foreach (var t in to.Where(t => !from.Contains(t))) ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(new PointerEventData(es)));
            hovered = go;
        }

        static List<Transform> chain(Transform t) {
            var list = new List<Transform>();
            for (; t != null; t = t.parent) list.Add(t);
            return list;
        }
    }
}
