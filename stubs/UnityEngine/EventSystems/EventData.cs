// Stand-in for Unity's UI event data and handler interfaces (UnityEngine.EventSystems): the data an
// event carries and the interfaces a component implements to receive pointer, selection and submit
// events. ExecuteEvents sends an event to every live component of an object that implements it.
using System;
using System.Linq;

namespace UnityEngine.EventSystems {
    public class BaseEventData {
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        internal readonly EventSystem eventSystem;
    }

    public class PointerEventData : BaseEventData {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    // Sends an event to every live component (active object, enabled behaviour) of the target that
    // implements T; returns whether any did. A handler's exception is logged and the others still run.
    internal static class ExecuteEvents {
        internal static bool Execute<T>(GameObject target, Action<T> handler) where T : class, IEventSystemHandler {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = target.components.Where(c => c is T && c.isLive).ToArray();
            foreach (var c in handlers) {
                if (!c.isLive) continue;
                try { handler((T)(object)c); } catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Length > 0;
        }
    }
}
