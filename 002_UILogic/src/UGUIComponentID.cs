/// <summary>
/// Holds one component number as a const, so each assembly using it keeps its own built-in copy of
/// the value.
/// </summary>
public static class UGUIComponentID
{
    public const int UCID_101 = 101;
}
