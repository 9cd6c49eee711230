/// <summary>
/// NowCD is a signed int, while MaxCD is a byte, so 0 to 255.
/// </summary>
public struct sSkillInfo
{
    public ushort ID;
    public ushort Lv;
    public byte MaxCD;
    public uint MsgNo;
    public byte MsgTime;
    public int NowCD;
    public byte UseType;
}
