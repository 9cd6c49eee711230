/// <summary>
/// Sent when the player's daily data is reset; says whether a new week or month began too.
/// </summary>
public struct sFixPlayerNotify
{
    public bool IsWeek;
    public bool IsMonth;

    public sFixPlayerNotify(bool isWeek, bool isMonth)
    {
        IsWeek = isWeek;
        IsMonth = isMonth;
    }
}
