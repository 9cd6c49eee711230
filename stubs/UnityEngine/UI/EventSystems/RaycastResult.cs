// Stand-in for the engine's UI: UnityEngine.EventSystems.RaycastResult, one object under the pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;

        public Vector2 screenPosition;
    }
}
