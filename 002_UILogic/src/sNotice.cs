/// <summary>
/// A notice with a Kind byte, MSG text and a QuickLogin flag.
/// </summary>
public struct sNotice
{
    public byte Kind;
    public string MSG;
    public bool QuickLogin;
}
