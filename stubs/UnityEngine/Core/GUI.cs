// Stand-in for the Unity engine: GUI, the immediate-mode debug buttons; nothing is drawn or clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public static Color contentColor { get; set; } = Color.white;

        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static void Label(Rect position, string text)
        {
        }
    }
}
