// Stand-in for the engine's UI: UnityEngine.Events.UnityAction, the callbacks a UnityEvent holds.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
