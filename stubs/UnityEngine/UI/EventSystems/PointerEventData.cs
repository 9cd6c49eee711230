// Stand-in for the engine's UI: UnityEngine.EventSystems.PointerEventData, a touch or mouse event.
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

        /// <summary>Screen position of the pointer now.</summary>
        public Vector2 position { get; set; }

        /// <summary>Screen position where the press began.</summary>
        public Vector2 pressPosition { get; set; }

        public InputButton button { get; set; }

        /// <summary>The camera of the canvas the press hit.</summary>
        public Camera pressEventCamera { get; set; }

        /// <summary>The object under the press, whether or not it handles the press.</summary>
        public GameObject rawPointerPress { get; set; }

        /// <summary>The object being dragged.</summary>
        public GameObject pointerDrag { get; set; }

        /// <summary>What the pointer is over now.</summary>
        public RaycastResult pointerCurrentRaycast { get; set; }
    }
}
