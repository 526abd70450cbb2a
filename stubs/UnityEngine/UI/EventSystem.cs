// Stand-in for the Unity engine: plain headless replacement, not Unity's code.
namespace UnityEngine.EventSystems
{
    // Always present, without a GameObject: it only keeps the selection.
    public class EventSystem
    {
        public static EventSystem current { get; private set; } = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        internal static void ResetState() { current = new EventSystem(); }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
}
