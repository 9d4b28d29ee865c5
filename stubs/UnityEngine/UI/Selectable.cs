// Stand-in for Unity UI's Selectable, Navigation and Button. A Selectable knows whether it is
// interactable (its own flag and every CanvasGroup above it) and selected; Select() makes it the
// EventSystem's selection; a Button's onClick runs when it is clicked or submitted.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [Serializable]
    public struct Navigation {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        [SerializeField] private Mode m_Mode;
        [SerializeField] private Selectable m_SelectOnUp, m_SelectOnDown, m_SelectOnLeft, m_SelectOnRight;
        public Mode mode { get => m_Mode; set => m_Mode = value; }
        public Selectable selectOnUp { get => m_SelectOnUp; set => m_SelectOnUp = value; }
        public Selectable selectOnDown { get => m_SelectOnDown; set => m_SelectOnDown = value; }
        public Selectable selectOnLeft { get => m_SelectOnLeft; set => m_SelectOnLeft = value; }
        public Selectable selectOnRight { get => m_SelectOnRight; set => m_SelectOnRight = value; }
    }

    public class Selectable : MonoBehaviour, ISelectHandler, IDeselectHandler {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
        [NonSerialized] internal bool hasSelection;

        public bool interactable {
            get => m_Interactable;
            set {
                m_Interactable = value;
                // a selectable that can no longer be used gives up the selection
                var es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject && !es.alreadySelecting)
                    es.SetSelectedGameObject(null);
            }
        }
        public Navigation navigation { get => m_Navigation; set => m_Navigation = value; }

        internal bool isInteractable() => m_Interactable && CanvasGroup.allowsInteraction(transform);

        public virtual void Select() {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnSelect(BaseEventData eventData) => hasSelection = true;
        public virtual void OnDeselect(BaseEventData eventData) => hasSelection = false;
        void OnDisable() => hasSelection = false;
    }

    public class Button : Selectable, ISubmitHandler {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        // What a click or a submit does: nothing unless the button is live and interactable.
        internal bool press() {
            if (!isLive || !isInteractable()) return false;
            m_OnClick.Invoke();
            return true;
        }

        public virtual void OnSubmit(BaseEventData eventData) => press();
    }
}
