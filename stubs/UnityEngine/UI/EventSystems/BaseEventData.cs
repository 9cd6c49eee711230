// Stand-in for the engine's UI: UnityEngine.EventSystems.BaseEventData, what an event handler is given.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem mEventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            mEventSystem = eventSystem;
        }

        /// <summary>
        /// The object the event system has selected.
        /// </summary>
        public GameObject selectedObject
        {
            get { return mEventSystem != null ? mEventSystem.currentSelectedGameObject : null; }
            set
            {
                if (mEventSystem != null)
                {
                    mEventSystem.SetSelectedGameObject(value);
                }
            }
        }
    }
}
