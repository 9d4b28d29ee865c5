// Stand-in for Unity's EventTrigger: a component that receives every UI event through virtual
// methods (game classes override them) and by default calls the callbacks bound to that event
// (bound in the editor; here by the start through StandIn.Widgets.AddTrigger).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler,
        ISelectHandler, IDeselectHandler, ISubmitHandler {
        [Serializable]
        internal sealed class Entry {
            public StandIn.UIEvent eventID;
            public UnityEvent callback = new UnityEvent();
            public UnityEvent<BaseEventData> callbackWithData = new UnityEvent<BaseEventData>();
        }
        internal List<Entry> entries = new List<Entry>();

        internal Entry entry(StandIn.UIEvent id) {
            var e = entries.Find(x => x.eventID == id);
            if (e == null) entries.Add(e = new Entry { eventID = id });
            return e;
        }

        void execute(StandIn.UIEvent id, BaseEventData data) {
            foreach (var e in entries.ToArray()) {
                if (e.eventID != id) continue;
                e.callback.Invoke();
                e.callbackWithData.Invoke(data);
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData) => execute(StandIn.UIEvent.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => execute(StandIn.UIEvent.PointerExit, eventData);
        public virtual void OnPointerDown(PointerEventData eventData) => execute(StandIn.UIEvent.PointerDown, eventData);
        public virtual void OnSelect(BaseEventData eventData) => execute(StandIn.UIEvent.Select, eventData);
        public virtual void OnDeselect(BaseEventData eventData) => execute(StandIn.UIEvent.Deselect, eventData);
        public virtual void OnSubmit(BaseEventData eventData) => execute(StandIn.UIEvent.Submit, eventData);
    }
}
