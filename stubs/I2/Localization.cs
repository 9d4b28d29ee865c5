// Stand-in for I2 Localization: the language source (the terms file data/terms.tsv: term, then one
// column per language), LocalizationManager (current language, translations, the localize event),
// Localize (shows its term's translation in the Text or TextMeshProUGUI on its object) and
// LocalizationParamsManager (fills {[NAME]} placeholders in its object's translation).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc {
    public class LanguageSourceData { }

    public delegate void OnLocalizeCallback();

    public static class LocalizationManager {
        const string DefaultLanguage = "English";
        static List<string> languages;
        static Dictionary<string, string[]> terms;
        static string current = DefaultLanguage;

        static LocalizationManager() {
            Engine.Resetting += () => { current = DefaultLanguage; OnLocalizeEvent = null; };
        }

        public static event OnLocalizeCallback OnLocalizeEvent;

        // Setting it to another known language retranslates every live Localize and raises OnLocalizeEvent.
        public static string CurrentLanguage {
            get => current;
            set {
                string name = find(value, true);
                if (name == null) {
                    Debug.LogWarningFormat("I2 Localization: no language '{0}' in the terms file.", value);
                    return;
                }
                if (name == current) return;
                current = name;
                foreach (var l in UnityEngine.Object.FindObjectsOfType<Localize>()) if (l.enabled) l.localize();
                OnLocalizeEvent?.Invoke();
            }
        }

        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true) =>
            find(Language, AllowDiscartingRegion) != null;

        public static List<string> GetAllLanguages(bool SkipDisabled = true) {
            load();
            return new List<string>(languages);
        }

        // The term's text in the current (or the given) language, falling back to English when that
        // cell is empty; null when the terms file doesn't hold the term.
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null, bool allowLocalizedParameters = true) {
            string text = translate(Term, overrideLanguage == null ? current : find(overrideLanguage, true) ?? current);
            if (text != null && applyParameters && localParametersRoot != null) {
                var parameters = localParametersRoot.GetComponent<LocalizationParamsManager>();
                if (parameters != null) text = parameters.apply(text);
            }
            return text;
        }

        internal static string translate(string term, string language) {
            load();
            if (string.IsNullOrEmpty(term) || !terms.TryGetValue(term, out var row)) return null;
            int i = languages.IndexOf(language);
            string text = i >= 0 && i < row.Length ? row[i] : "";
            return text == "" && row.Length > 0 ? row[0] : text;
        }

        static string find(string language, bool allowDiscardingRegion) {
            if (string.IsNullOrEmpty(language)) return null;
            load();
            string match = languages.FirstOrDefault(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase));
            if (match != null || !allowDiscardingRegion) return match;
            string bare = withoutRegion(language);
            return languages.FirstOrDefault(l => string.Equals(withoutRegion(l), bare, StringComparison.OrdinalIgnoreCase));
        }

        static string withoutRegion(string language) {
            int cut = language.IndexOfAny(new[] { '(', '[', '-' });
            return (cut < 0 ? language : language.Substring(0, cut)).Trim();
        }

        // Reads data/terms.tsv once: a header "term<TAB>English<TAB>French", then one line per term;
        // "\n" in a cell stands for a line break.
        static void load() {
            if (terms != null) return;
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            string path = Engine.DataFile("terms.tsv");
            if (!File.Exists(path)) {
                Debug.LogError("I2 Localization: missing terms file " + path);
                languages.Add(DefaultLanguage);
                return;
            }
            var lines = File.ReadAllLines(path, System.Text.Encoding.UTF8);
            if (lines.Length > 0) languages.AddRange(lines[0].Split('\t').Skip(1).Select(s => s.Trim()));
            foreach (var line in lines.Skip(1)) {
                if (line.Trim() == "") continue;
                var cells = line.Split('\t');
                terms[cells[0].Trim()] = cells.Skip(1).Select(c => c.Replace("\\n", "\n")).ToArray();
            }
        }
    }

    public class Localize : MonoBehaviour {
        [SerializeField] private string mTerm = "";

        public string Term { get => mTerm; set => SetTerm(value); }

        public void SetTerm(string primary) {
            mTerm = primary ?? "";
            localize();
        }

        void OnEnable() => localize();
        void Start() => localize();

        // Puts the term's translation (its parameters filled) in the object's Text or TMP_Text. An
        // empty term shows nothing; a term the terms file lacks shows the term itself.
        internal void localize() {
            if (!isLive) return;
            var text = GetComponent<Text>();
            var tmp = text == null ? GetComponent<TMP_Text>() : null;
            if (text == null && tmp == null) return;
            string translation = mTerm == "" ? "" : LocalizationManager.translate(mTerm, LocalizationManager.CurrentLanguage) ?? mTerm;
            var parameters = GetComponent<LocalizationParamsManager>();
            if (parameters != null) translation = parameters.apply(translation);
            if (text != null) text.text = translation; else tmp.text = translation;
        }
    }

    public class LocalizationParamsManager : MonoBehaviour {
        [Serializable]
        internal sealed class ParamValue {
            public string Name;
            public string Value;
        }
        [SerializeField] private List<ParamValue> _Params = new List<ParamValue>();

        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true) {
            var p = _Params.Find(x => x.Name == ParamName);
            if (p == null) _Params.Add(p = new ParamValue { Name = ParamName });
            p.Value = ParamValue;
            if (localize) GetComponent<Localize>()?.localize();
        }

        internal string apply(string text) {
            foreach (var p in _Params) text = text.Replace("{[" + p.Name + "]}", p.Value ?? "");
            return text;
        }
    }
}
