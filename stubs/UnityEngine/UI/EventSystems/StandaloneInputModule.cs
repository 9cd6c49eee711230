// Stand-in for the engine's UI: UnityEngine.EventSystems.StandaloneInputModule, which turns mouse and touch into UI events.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Sits beside the EventSystem as in a scene; there is no device here, so the host and tests
    /// send events to the handlers themselves.
    /// </summary>
    public class StandaloneInputModule : UIBehaviour
    {
    }
}
