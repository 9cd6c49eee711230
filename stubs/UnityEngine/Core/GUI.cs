// Stand-in for the Unity engine: GUI, the immediate-mode debug controls. Nothing is drawn: each
// frame's OnGUI labels and buttons are recorded (the last frame's are what the host's show lists),
// and a button answers true once, in the first OnGUI that draws it after the host pressed its text.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static readonly List<string> s_Pressed = new List<string>();
        private static List<string> s_Drawing = new List<string>();
        private static List<string> s_Drawn = new List<string>();

        public static Color contentColor { get; set; } = Color.white;

        /// <summary>
        /// What the last frame's OnGUI calls drew, in order: <c>label "text"</c> or <c>button text</c>.
        /// </summary>
        public static IList<string> drawn
        {
            get { return s_Drawn.AsReadOnly(); }
        }

        /// <summary>The host's press: the next Button drawn with this text answers true, once.</summary>
        public static void Press(string text)
        {
            s_Pressed.Add(text);
        }

        public static bool Button(Rect position, string text)
        {
            s_Drawing.Add("button " + text);
            return s_Pressed.Remove(text);
        }

        public static void Label(Rect position, string text)
        {
            s_Drawing.Add("label \"" + text + "\"");
        }

        /// <summary>The frame's OnGUI pass: what it draws replaces the last frame's.</summary>
        internal static void BeginFrame()
        {
            s_Drawing = new List<string>();
        }

        internal static void EndFrame()
        {
            s_Drawn = s_Drawing;
        }
    }
}
