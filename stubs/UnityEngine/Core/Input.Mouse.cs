// Stand-in for the Unity engine: Input's mouse. No mouse is attached (Input.cs); the host moves it
// (DragMouse): the left button pressed, moved over frames and released, one state a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        private struct MouseFrame
        {
            public Vector3 Position;
            public bool Down;
            public bool Held;
            public bool Up;
        }

        private static readonly Queue<MouseFrame> s_MouseFrames = new Queue<MouseFrame>();
        private static MouseFrame s_Mouse;

        /// <summary>
        /// The host's drag with the left button: pressed at from on the next frame, moved by delta in
        /// equal steps over the frames after, and released at the end on the frame after those.
        /// </summary>
        public static void DragMouse(Vector2 from, Vector2 delta, int steps)
        {
            s_MouseFrames.Enqueue(new MouseFrame { Position = from, Down = true, Held = true });
            for (int i = 1; i <= steps; i++)
            {
                s_MouseFrames.Enqueue(new MouseFrame { Position = from + delta * ((float)i / steps), Held = true });
            }
            s_MouseFrames.Enqueue(new MouseFrame { Position = from + delta, Up = true });
        }

        /// <summary>A frame's start: the next queued state, else the button up where the mouse was.</summary>
        internal static void NextMouseFrame()
        {
            s_Mouse = s_MouseFrames.Count > 0 ? s_MouseFrames.Dequeue() : new MouseFrame { Position = s_Mouse.Position };
        }
    }
}
