// Stand-in for Rewired's input data and controller maps: InputAction, InputCategory, ControllerMap
// and ActionElementMap, AxisRange, InputActionType. What Rewired's editor held (the actions, their
// categories, the map categories and the default keyboard, mouse and joystick maps) is read from
// data/input-actions.tsv and data/input-maps.tsv (formats in those files' headers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Rewired {
    public enum AxisRange { Full = 0, Positive = 1, Negative = 2 }
    public enum InputActionType { Axis = 0, Button = 1 }
    internal enum Pole { Positive = 0, Negative = 1 }

    public class InputCategory {
        internal InputCategory(int id, string name) { this.id = id; this.name = name; }
        public int id { get; }
        public string name { get; }
    }

    public sealed class InputAction {
        public int id { get; internal set; }
        public string name { get; internal set; }
        public InputActionType type { get; internal set; }
        public int categoryId { get; internal set; }
        public string descriptiveName { get; internal set; }
        public string positiveDescriptiveName { get; internal set; }
        public string negativeDescriptiveName { get; internal set; }
    }

    /// <summary>One binding: an element of a controller (key, button, axis or half axis) driving an action.</summary>
    public sealed class ActionElementMap {
        internal ControllerMap map;
        internal ControllerElementType elementType;
        internal int elementIndex;
        internal AxisRange axisRange;          // which part of an axis element is used
        internal Pole axisContribution;        // which pole of the action the element drives
        internal bool enabled = true;

        public int actionId { get; internal set; }

        /// <summary>The action's descriptive name; for an Axis action driven on one pole, that pole's name.</summary>
        public string actionDescriptiveName {
            get {
                var action = ReInput.data.action(actionId);
                if (action == null) return null;
                if (action.type == InputActionType.Axis && (elementType == ControllerElementType.Button || axisRange != AxisRange.Full)) {
                    string pole = axisContribution == Pole.Positive ? action.positiveDescriptiveName : action.negativeDescriptiveName;
                    if (!string.IsNullOrEmpty(pole)) return pole;
                }
                return action.descriptiveName;
            }
        }

        /// <summary>The element's name on its controller: "W", "Left Shift", "Space", "A", "Left Stick Right".</summary>
        public string elementIdentifierName => elementType == ControllerElementType.Button
            ? map.controller.buttonName(elementIndex)
            : map.controller.axisName(elementIndex, axisRange);

        // The element's signed contribution to its action now (-1..1).
        internal float value(Controller c) {
            float v;
            if (elementType == ControllerElementType.Button) v = c.button(elementIndex) ? 1 : 0;
            else {
                float a = c.axis(elementIndex);
                v = axisRange == AxisRange.Full ? a : axisRange == AxisRange.Positive ? Math.Max(a, 0) : Math.Max(-a, 0);
            }
            return axisContribution == Pole.Negative ? -v : v;
        }

        internal ActionElementMap copy(ControllerMap into) => new ActionElementMap {
            map = into, elementType = elementType, elementIndex = elementIndex, axisRange = axisRange,
            axisContribution = axisContribution, enabled = enabled, actionId = actionId };
    }

    /// <summary>A controller's bindings in one map category and layout, for one player.</summary>
    public sealed class ControllerMap {
        internal Controller controller;
        internal int categoryId, layoutId;
        internal bool enabled = true;
        internal readonly List<ActionElementMap> elements = new List<ActionElementMap>();

        public ControllerType controllerType => controller.type;
        public IEnumerable<ActionElementMap> AllMaps => elements;

        public ActionElementMap GetFirstButtonMapWithAction(int actionId, bool skipDisabledMaps = false) =>
            elements.FirstOrDefault(e => e.actionId == actionId && e.elementType == ControllerElementType.Button && (e.enabled || !skipDisabledMaps));

        public ActionElementMap GetFirstButtonMapWithAction(string actionName, bool skipDisabledMaps = false) {
            var action = ReInput.data.action(actionName);
            return action == null ? null : GetFirstButtonMapWithAction(action.id, skipDisabledMaps);
        }
    }

    // Rewired's editor data, read once from data/: categories, actions, and the default maps.
    internal sealed class InputData {
        internal readonly List<InputCategory> categories = new List<InputCategory>();
        internal readonly List<InputCategory> mapCategories = new List<InputCategory>();
        internal readonly List<InputAction> actions = new List<InputAction>();
        readonly Dictionary<int, InputAction> byId = new Dictionary<int, InputAction>();
        readonly Dictionary<string, InputAction> byName = new Dictionary<string, InputAction>();
        readonly List<(ControllerType type, int category, int action, string element, AxisRange range, Pole pole)> defaults =
            new List<(ControllerType, int, int, string, AxisRange, Pole)>();

        internal InputAction action(int id) => byId.TryGetValue(id, out var a) ? a : null;
        internal InputAction action(string name) => name != null && byName.TryGetValue(name, out var a) ? a : null;
        internal InputCategory mapCategory(string name) => mapCategories.FirstOrDefault(c => c.name == name);

        internal static InputData load() {
            var d = new InputData();
            foreach (var f in rows("input-actions.tsv")) {
                switch (f[0]) {
                    case "category": d.categories.Add(new InputCategory(int.Parse(f[1]), f[2])); break;
                    case "mapcategory": d.mapCategories.Add(new InputCategory(int.Parse(f[1]), f[2])); break;
                    case "action": {
                        var a = new InputAction {
                            id = int.Parse(f[1]), name = f[2], type = Enum.Parse<InputActionType>(f[3]),
                            categoryId = d.categories.First(c => c.name == f[4]).id,
                            descriptiveName = f[5], positiveDescriptiveName = f.Length > 6 ? f[6] : "", negativeDescriptiveName = f.Length > 7 ? f[7] : "" };
                        d.actions.Add(a); d.byId.Add(a.id, a); d.byName.Add(a.name, a);
                        break;
                    }
                    default: throw new FormatException("input-actions.tsv: unknown line kind " + f[0]);
                }
            }
            // ReInput.mapping.ActionCategories is indexed by category id
            d.categories.Sort((a, b) => a.id.CompareTo(b.id));
            for (int i = 0; i < d.categories.Count; i++)
                if (d.categories[i].id != i) throw new FormatException("input-actions.tsv: category ids must be 0, 1, 2, ...");
            foreach (var f in rows("input-maps.tsv")) {
                var action = d.action(f[2]) ?? throw new FormatException("input-maps.tsv: unknown action " + f[2]);
                var category = d.mapCategory(f[1]) ?? throw new FormatException("input-maps.tsv: unknown map category " + f[1]);
                d.defaults.Add((Enum.Parse<ControllerType>(f[0]), category.id, action.id, f[3],
                    f[4] == "-" ? AxisRange.Full : Enum.Parse<AxisRange>(f[4]), Enum.Parse<Pole>(f[5])));
            }
            return d;
        }

        static IEnumerable<string[]> rows(string file) =>
            File.ReadAllLines(StandIn.Engine.DataFile(file))
                .Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split('\t').Select(s => s.Trim()).ToArray());

        /// <summary>The default maps of a controller, one per map category that has bindings for its type (layout 0).</summary>
        internal List<ControllerMap> defaultMaps(Controller controller) {
            var maps = new List<ControllerMap>();
            foreach (var category in mapCategories) {
                var rowsOf = defaults.Where(r => r.type == controller.type && r.category == category.id).ToList();
                if (rowsOf.Count == 0) continue;
                var map = new ControllerMap { controller = controller, categoryId = category.id, layoutId = 0 };
                foreach (var r in rowsOf) {
                    var e = new ActionElementMap { map = map, actionId = r.action, axisRange = r.range, axisContribution = r.pole };
                    int button = controller.buttonIndex(r.element);
                    if (button >= 0) { e.elementType = ControllerElementType.Button; e.axisRange = AxisRange.Full; e.elementIndex = button; }
                    else {
                        e.elementType = ControllerElementType.Axis;
                        e.elementIndex = controller.axisIndex(r.element);
                        if (e.elementIndex < 0) throw new FormatException("input-maps.tsv: " + controller.type + " has no element " + r.element);
                    }
                    map.elements.Add(e);
                }
                maps.Add(map);
            }
            return maps;
        }
    }
}
