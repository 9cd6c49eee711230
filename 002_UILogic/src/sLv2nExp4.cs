/// <summary>
/// A level (word) and its experience (dword). Wire order, fixed for the server's answers: Lv, Exp.
/// </summary>
public struct sLv2nExp4
{
    public ushort Lv;
    public uint Exp;
}
