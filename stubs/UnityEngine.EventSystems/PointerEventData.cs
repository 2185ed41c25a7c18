// Stands in for the engine's PointerEventData: where a pointer is, which button, and what it is over or dragging.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            button = InputButton.Left;
        }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }

        public Vector2 scrollDelta { get; set; }

        public InputButton button { get; set; }

        /// <summary>The object being dragged, if any.</summary>
        public GameObject pointerDrag { get; set; }

        /// <summary>What the pointer is over now; nothing unless whoever sends the event fills it.</summary>
        public RaycastResult pointerCurrentRaycast { get; set; }

        /// <summary>The camera of the raycast that found the entered object; none unless set.</summary>
        public Camera enterEventCamera { get; set; }
    }
}
