// Stand-in for the engine's UI: UnityEngine.EventSystems.BaseEventData, what an event handler is given.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        /// <summary>An event of the given event system (null when a host or test sends it).</summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }
}
