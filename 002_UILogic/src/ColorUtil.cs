using UnityEngine;

/// <summary>
/// Colour helpers for the rich-text tags the game writes.
/// </summary>
public static class ColorUtil
{
    /// <summary>
    /// The colour as eight hex digits RRGGBBAA, the form a &lt;color=#...&gt; tag takes.
    /// </summary>
    public static string ToHex(Color color)
    {
        Color32 c = color;
        return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
    }
}
