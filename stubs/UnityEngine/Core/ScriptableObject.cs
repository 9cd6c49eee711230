// Stand-in for the Unity engine: ScriptableObject, a data asset that is not attached to a GameObject.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
