using UnityEngine;

/// <summary>
/// The game's log: plain, warning and error lines go to the engine's log. With args, message is
/// a format string.
/// </summary>
public static class D
{
    public static void log(object message)
    {
        Debug.Log(message);
    }

    public static void log(string format, params object[] args)
    {
        Debug.Log(string.Format(format, args));
    }

    public static void warn(object message)
    {
        Debug.LogWarning(message);
    }

    public static void warn(string format, params object[] args)
    {
        Debug.LogWarning(string.Format(format, args));
    }

    public static void error(object message)
    {
        Debug.LogError(message);
    }

    public static void error(string format, params object[] args)
    {
        Debug.LogError(string.Format(format, args));
    }
}
