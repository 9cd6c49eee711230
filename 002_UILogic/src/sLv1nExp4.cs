/// <summary>
/// A one-byte level and a four-byte experience, in that order on the wire (the name's order, as
/// VipSys reads its ranges): Lv u8, Exp u32.
/// </summary>
public struct sLv1nExp4
{
    public byte Lv;
    public uint Exp;
}
