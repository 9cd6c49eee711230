/// <summary>
/// Checks of values before they index the player's tables.
/// </summary>
public static class GCheck
{
    /// <summary>
    /// A warrior index is valid when it falls inside the player's warrior slots.
    /// </summary>
    public static bool CheckManIdx(byte manIdx)
    {
        return manIdx < GConst.Max_GETWARRIORNUM;
    }
}
