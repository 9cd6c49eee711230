/// <summary>
/// A level (byte) and its experience (dword). Wire order, fixed for the server's answers (VipSys
/// reads the same): Lv, Exp.
/// </summary>
public struct sLv1nExp4
{
    public byte Lv;
    public uint Exp;
}
