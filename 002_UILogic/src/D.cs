using UnityEngine;

/// <summary>
/// The game's log: plain, warning and error lines go to the engine's log.
/// </summary>
public static class D
{
    public static void log(object message)
    {
        Debug.Log(message);
    }

    public static void warn(object message)
    {
        Debug.LogWarning(message);
    }

    public static void error(object message)
    {
        Debug.LogError(message);
    }
}
