// Stand-in for the Unity engine: UnityEngine.SceneManagement. The game names the namespace; one scene is loaded.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = "Main" };
        }
    }
}
