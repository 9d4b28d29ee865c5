// Stand-in for ExitGames.Client.Photon.Hashtable: the dictionary that Photon's custom properties
// travel in. As Photon's, its indexer gives null for a missing key instead of throwing.
using System.Collections.Generic;

namespace ExitGames.Client.Photon {
    public class Hashtable : Dictionary<object, object> {
        public Hashtable() { }
        internal Hashtable(IDictionary<object, object> source) : base(source) { }

        public new object this[object key] {
            get => TryGetValue(key, out var value) ? value : null;
            set => base[key] = value;
        }
    }
}
