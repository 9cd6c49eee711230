public struct sLv2nExp4
{
    public ushort Lv;
    public uint Exp;
}
