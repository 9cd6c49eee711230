// Stand-in for the Unity engine: Input's mouse. No mouse is attached (Input.cs); the host moves it
// (DragMouse): the left button pressed, moved over frames and released, one state a frame; the host's
// pointer events for each of those frames run as the frame begins, as the event system sends them.
using System;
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
            public Action Pointer;
        }

        private static readonly Queue<MouseFrame> s_MouseFrames = new Queue<MouseFrame>();
        private static MouseFrame s_Mouse;

        /// <summary>
        /// The host's drag with the left button: pressed at from on the next frame, moved by delta in
        /// equal steps over the frames after, and released at the end on the frame after those;
        /// pointer (if given) is called with each frame's number (0 the press, steps + 1 the release)
        /// once that frame's mouse is set.
        /// </summary>
        public static void DragMouse(Vector2 from, Vector2 delta, int steps, Action<int> pointer = null)
        {
            for (int i = 0; i <= steps + 1; i++)
            {
                int frame = i;
                s_MouseFrames.Enqueue(new MouseFrame
                {
                    Position = from + delta * ((float)Math.Min(i, steps) / steps),
                    Down = i == 0,
                    Held = i <= steps,
                    Up = i == steps + 1,
                    Pointer = pointer == null ? null : (Action)(() => pointer(frame)),
                });
            }
        }

        /// <summary>A frame's start: the next queued state, else the button up where the mouse was.</summary>
        internal static void NextMouseFrame()
        {
            s_Mouse = s_MouseFrames.Count > 0 ? s_MouseFrames.Dequeue() : new MouseFrame { Position = s_Mouse.Position };
            if (s_Mouse.Pointer != null)
            {
                s_Mouse.Pointer();
            }
        }
    }
}
