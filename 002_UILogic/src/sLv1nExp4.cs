public struct sLv1nExp4
{
    public uint Exp;
    public byte Lv;
}
