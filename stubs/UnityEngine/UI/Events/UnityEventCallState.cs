// Stand-in for the engine's UI: UnityEngine.Events.UnityEventCallState, when a listener set in the editor runs.
namespace UnityEngine.Events
{
    public enum UnityEventCallState
    {
        Off = 0,
        EditorAndRuntime = 1,
        RuntimeOnly = 2
    }
}
