using UnityEngine;

/// <summary>
/// The game's log: plain, warning and error lines go to the engine's log. With args, the first
/// is a format string.
/// </summary>
public static class D
{
    public static void log(object message)
    {
        Debug.Log(message);
    }

    public static void log(string format, params object[] args)
    {
        Debug.Log(Text(format, args));
    }

    public static void warn(object message)
    {
        Debug.LogWarning(message);
    }

    public static void warn(string format, params object[] args)
    {
        Debug.LogWarning(Text(format, args));
    }

    public static void error(object message)
    {
        Debug.LogError(message);
    }

    public static void error(string format, params object[] args)
    {
        Debug.LogError(Text(format, args));
    }

    /// <summary>
    /// A line with no args is taken as it is, braces and all.
    /// </summary>
    private static string Text(string format, object[] args)
    {
        return args == null || args.Length == 0 ? format : string.Format(format, args);
    }
}
