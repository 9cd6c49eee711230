using UnityEngine;

/// <summary>
/// Helpers on engine objects.
/// </summary>
public static class CommonTool
{
    /// <summary>
    /// The object's component of type T, added first when it has none.
    /// </summary>
    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
