// Stand-in for UnityEngine.EventSystems: pointer handler interfaces, event data, EventSystem and
// EventTrigger. Nothing raycasts here: the host calls the handlers (OnPointerDown etc.) itself and
// sets EventSystem.pointerOverGameObject.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        /// <summary>The most recently enabled EventSystem (null when none is enabled).</summary>
        public static EventSystem current { get; set; }

        /// <summary>Set by the host: whether the pointer is over a UI object.</summary>
        public bool pointerOverGameObject;

        /// <summary>
        /// Gives only the flag the host set; Unity's EventSystem instead asks its raycasters
        /// whether the pointer is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return pointerOverGameObject;
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (ReferenceEquals(current, this))
            {
                current = null;
            }
        }
    }

    /// <summary>
    /// Only two kinds of trigger exist here; Unity's EventTriggerType has many more, such as
    /// PointerEnter, PointerUp and Drop.
    /// </summary>
    public enum EventTriggerType
    {
        PointerDown,
        Drag
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerDown;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry e in triggers.ToArray())
            {
                if (e.eventID == id && e.callback != null)
                {
                    e.callback.Invoke(eventData);
                }
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            Execute(EventTriggerType.PointerDown, eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Execute(EventTriggerType.Drag, eventData);
        }
    }
}
