// Stand-in for the Unity engine: UnityEngine.Assertions. The game names the namespace; the checks throw on failure.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message) : base(message)
        {
        }
    }

    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                throw new AssertionException(message ?? "Value was False");
            }
        }
    }
}
