/// <summary>
/// Attributes with level, job and arms. Copying this struct also copies the nested Atrr struct.
/// </summary>
public struct sManAtrr
{
    public byte Arms;
    public sBattleAtrr Atrr;
    public byte Job;
    public ushort LV;
}
