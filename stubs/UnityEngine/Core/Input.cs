// Stand-in for the Unity engine: Input. No mouse or touch is attached; a key is down for one frame
// only when the host presses it (PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        /// <summary>The host's key press: GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            s_Down.Add(key);
        }

        /// <summary>The end of a frame: the keys pressed for it are down no more.</summary>
        internal static void EndFrame()
        {
            s_Down.Clear();
        }

        public static Vector3 mousePosition
        {
            get { return s_Mouse.Position; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new UnityException("Index out of bounds.");
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_Mouse.Held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_Mouse.Down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_Mouse.Up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32
    }
}
