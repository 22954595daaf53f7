// Stand-in for UnityEngine.EventSystems (not available here): pointer data and handler interfaces; the player's
// typed lines call the handlers, nothing is raycast.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected virtual void OnEnable() { current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, so selectedObject is a plain property. Unity's
        /// reads and sets the event system's current selection.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
    }
}
