using System;
using UnityEngine;

/// <summary>
/// Vector2操作相关
/// </summary>
public static class Vector2Util
{
    /// <summary>
    /// The vector turned counter-clockwise by the given degrees, as a child's position turns with
    /// its parent's z rotation.
    /// </summary>
    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        float rad = degrees * Mathf.Deg2Rad;
        float sin = (float)Math.Sin(rad);
        float cos = (float)Math.Cos(rad);
        return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
    }
}
