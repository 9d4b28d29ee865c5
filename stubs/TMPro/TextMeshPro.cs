// Stand-in for TextMeshPro's text components: TMP_Text holds its text (and, as a Graphic, its
// colour); TextMeshProUGUI is the UI one. Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
    public class TMP_Text : Graphic {
        [SerializeField] private string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
