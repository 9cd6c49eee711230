// Stand-in for the Unity engine: the namespace exists before its types land.
namespace UnityEngine
{
}
