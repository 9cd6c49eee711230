// Stand-in for the Unity engine: UnityEngine.Assertions. The game names the namespace and calls nothing in it.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
