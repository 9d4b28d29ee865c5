// Stand-in for Unity's EventSystem: which UI object is selected. Selecting an object sends
// OnDeselect to the old selection and OnSelect to the new one; current is the first enabled
// EventSystem; the first selected object is selected when the EventSystem starts.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        static EventSystem() { Engine.Resetting += () => systems.Clear(); }

        [SerializeField] private GameObject m_FirstSelected;
        [System.NonSerialized] private GameObject m_CurrentSelected;
        [System.NonSerialized] private bool m_SelectionGuard;

        public static EventSystem current {
            get {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[0] : null;
            }
            set {
                if (!systems.Remove(value)) return;
                systems.Insert(0, value);
            }
        }

        public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
        public GameObject currentSelectedGameObject => m_CurrentSelected;
        public bool alreadySelecting => m_SelectionGuard;

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) {
            if (m_SelectionGuard) {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try {
                if (selected == m_CurrentSelected) return;
                ExecuteEvents.Execute<IDeselectHandler>(m_CurrentSelected, h => h.OnDeselect(pointer));
                m_CurrentSelected = selected;
                ExecuteEvents.Execute<ISelectHandler>(m_CurrentSelected, h => h.OnSelect(pointer));
            } finally {
                m_SelectionGuard = false;
            }
        }

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        void OnDisable() => systems.Remove(this);
        void Start() {
            if (m_CurrentSelected == null && m_FirstSelected != null) SetSelectedGameObject(m_FirstSelected);
        }
    }
}
