// Stand-in for SimpleJSON: JSON.Parse gives a JSONNode tree to index by key or position. Parsing
// and writing are handed on to System.Text.Json (JsonNode). As SimpleJSON's, a missing key or an
// index past an array's end gives a placeholder node that == null (and indexes on to more of
// them), JSON's null == null too, and ToString() writes the node as compact JSON.
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON {
    public static class JSON {
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        /// <summary>The root node of the text; null for blank text. Malformed text throws.</summary>
        public static JSONNode Parse(string aJSON) {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            return JSONNode.wrap(JsonNode.Parse(aJSON, null, options));
        }
    }

    public class JSONNode {
        enum Kind { Value, Null, Missing }
        static readonly JsonSerializerOptions compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = false };

        readonly JsonNode node;
        readonly Kind kind;

        JSONNode(JsonNode node, Kind kind) { this.node = node; this.kind = kind; }

        internal static JSONNode wrap(JsonNode node) => new JSONNode(node, node == null ? Kind.Null : Kind.Value);
        static JSONNode missing() => new JSONNode(null, Kind.Missing);

        bool isNull => kind != Kind.Value;

        /// <summary>An object's member; a missing one gives a node that == null. Other nodes give null.</summary>
        public JSONNode this[string aKey] {
            get {
                if (kind == Kind.Missing) return missing();
                if (node is JsonObject o) return o.TryGetPropertyValue(aKey, out var child) ? wrap(child) : missing();
                return null;
            }
        }

        /// <summary>An array's item (past the end: a node that == null), or an object's value by position (past the end: null).</summary>
        public JSONNode this[int aIndex] {
            get {
                if (kind == Kind.Missing) return missing();
                if (node is JsonArray a) return aIndex >= 0 && aIndex < a.Count ? wrap(a[aIndex]) : missing();
                if (node is JsonObject o) return aIndex >= 0 && aIndex < o.Count ? wrap(o.ElementAt(aIndex).Value) : null;
                return null;
            }
        }

        public static bool operator ==(JSONNode a, object b) {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = a is null || a.isNull;
            bool bNull = b is null || b is JSONNode n && n.isNull;
            if (aNull || bNull) return aNull && bNull;
            return a.Equals(b);
        }
        public static bool operator !=(JSONNode a, object b) => !(a == b);

        /// <summary>Objects and arrays are equal only to themselves; strings, numbers and booleans by value; a string node equals its string.</summary>
        public override bool Equals(object obj) {
            if (obj is JSONNode other) {
                if (isNull || other.isNull) return isNull && other.isNull;
                if (ReferenceEquals(node, other.node)) return true;
                return node is JsonValue && other.node is JsonValue && node.GetValueKind() == other.node.GetValueKind() && ToString() == other.ToString();
            }
            if (obj is string s) return node is JsonValue v && v.GetValueKind() == JsonValueKind.String && v.GetValue<string>() == s;
            return false;
        }

        public override int GetHashCode() => node is JsonValue ? ToString().GetHashCode() : node?.GetHashCode() ?? 0;

        public override string ToString() => kind switch {
            Kind.Missing => "",
            Kind.Null => "null",
            _ => node.ToJsonString(compact),
        };
    }
}
