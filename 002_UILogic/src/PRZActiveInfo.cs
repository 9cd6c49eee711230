/// <summary>
/// Holds an activity index, id, title and message; the bool constructor ignores its argument.
/// </summary>
public class PRZActiveInfo
{
    public ushort ActIdx;
    public ushort ActID;
    public string Tilte;
    public string Msg;

    public PRZActiveInfo(bool bol)
    {
        ActID = 0;
        Tilte = string.Empty;
        Msg = string.Empty;
    }
}
