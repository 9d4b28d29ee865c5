// Stand-in for Unity UI's value widgets: Slider, Dropdown, InputField, Scrollbar and ScrollRect.
// They hold their values (clamped as Unity clamps them) and raise onValueChanged when a value
// changes; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Slider : Selectable {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float minValue { get => m_MinValue; set { m_MinValue = value; set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; set(m_Value); } }
        public virtual float value { get => m_WholeNumbers ? (float)Math.Round(m_Value) : m_Value; set => set(value); }

        void set(float input) {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = (float)Math.Round(v);
            if (v == m_Value) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class Dropdown : Selectable {
        [Serializable]
        public class OptionData {
            [SerializeField] private string m_Text;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public string text { get => m_Text; set => m_Text = value; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public List<OptionData> options { get => m_Options; set => m_Options = value ?? new List<OptionData>(); }
        public void AddOptions(List<OptionData> options) => m_Options.AddRange(options);

        // Setting the value clamps it to the options and raises onValueChanged when it changes.
        public int value {
            get => m_Value;
            set {
                if (m_Options.Count == 0) return;
                int v = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (v == m_Value) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        // The caption a dropdown shows: its chosen option's text.
        internal string shownText => m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text : "";
    }

    public class InputField : Selectable {
        [SerializeField] private string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Scrollbar : Selectable {
        [SerializeField] private float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class ScrollRect : MonoBehaviour {
        [SerializeField] private Scrollbar m_HorizontalScrollbar;
        public Scrollbar horizontalScrollbar { get => m_HorizontalScrollbar; set => m_HorizontalScrollbar = value; }
    }
}
