// Stand-in for Unity's LayerMask: a 32-bit mask of layers. The layer names are the game's layer
// table (the project's tag manager in Unity), shipped as data/layers.tsv: index<TAB>name a line.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public struct LayerMask {
        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName) {
            var table = layers();
            return layerName != null && table.TryGetValue(layerName, out int layer) ? layer : -1;
        }

        public static int GetMask(params string[] layerNames) {
            int mask = 0;
            if (layerNames == null) return 0;
            foreach (var name in layerNames) {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }

        static Dictionary<string, int> table;
        static Dictionary<string, int> layers() {
            if (table != null) return table;
            var t = new Dictionary<string, int>();
            string path = StandIn.Engine.DataFile("layers.tsv");
            if (!File.Exists(path)) Debug.LogError("The layer table " + path + " is missing.");
            else {
                foreach (var line in File.ReadAllLines(path)) {
                    var parts = line.Split('\t');
                    if (parts.Length < 2 || !int.TryParse(parts[0].Trim(), out int index) || index < 0 || index > 31) continue;
                    string name = parts[1].Trim();
                    if (name.Length > 0) t[name] = index;
                }
            }
            return table = t;
        }
    }
}
