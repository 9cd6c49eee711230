// Stand-in for the Unity engine: UnityEngine.Playables. The game names the namespace only.
namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }
}
